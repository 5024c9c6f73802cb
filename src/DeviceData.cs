/*
 * Static store of device, app and player values that any script can read or write; every field
 * starts at its type's default until assigned, except _PlayerEnteredName, which starts as "NAME".
 */
using UnityEngine;
using UnityEngine.UI;


public static class DeviceData {
				public static string UnityUniqueNum;
				public static string AndroidID;
				public static string Country;
				public static string AppVersion;
				public static string DeviceIMEI;
				public static string GoogleAdId;
				public static string DeviceModel;
				public static string DeviceOS;
				public static string DeviceID;
				public static bool IsAllowPlayerPopUp;
				public static int ReviveCount;
				public static int GameOverCount;
				public static int AppBundleNum;
				public static string _PlayerEnteredName = "NAME";
}

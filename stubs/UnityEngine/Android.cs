// Plain stand-in of Unity's Java bridge (AndroidJavaClass, AndroidJavaObject) and of the Android
// device behind it: it answers the Java calls that the scripts make (activity, package manager,
// launch intents, content resolver, ANDROID_ID, telephony device id, advertising id, package info,
// share intents and startActivity) from the values the host set in Standin.Device.
using System;
using System.Collections.Generic;
using System.Linq;
using Standin;
using UnityEngine;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		public string className { get; }
		public readonly Dictionary<string, object> fields = new Dictionary<string, object>();

		/// <summary>
		/// The arguments are ignored and no Java object stands behind this one, while Unity's
		/// constructor creates one through JNI with them.
		/// </summary>
		public AndroidJavaObject(string className, params object[] args) { this.className = className; }

		public T Call<T>(string methodName, params object[] args) { return (T)Device.Answer(this, methodName, args); }
		public void Call(string methodName, params object[] args) { Device.Answer(this, methodName, args); }
		/// <summary>
		/// Reads only what Answer stored in fields and throws KeyNotFoundException for a field
		/// never set, while Unity reads the Java object's own field.
		/// </summary>
		public T Get<T>(string fieldName) { return (T)fields[fieldName]; }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
		public T GetStatic<T>(string fieldName) { return (T)Device.Static(className, fieldName); }
		public T CallStatic<T>(string methodName, params object[] args) { return (T)Device.Answer(this, methodName, args); }
	}
}

namespace Standin
{
	/// <summary>The phone the game runs on; the host sets its values.</summary>
	public static class Device
	{
		public static string Imei, AndroidId, AdvertisingId, UniqueIdentifier, Model, OperatingSystem, PackageName, AppVersion;
		public static int VersionCode;
		public static bool PhonePermission;
		public static readonly HashSet<string> InstalledPackages = new HashSet<string>();
		/// <summary>Intents handed to startActivity, in order.</summary>
		public static readonly List<AndroidJavaObject> StartedActivities = new List<AndroidJavaObject>();

		public static void Reset()
		{
			Imei = "356938035643809"; AndroidId = "9774d56d682e549c"; AdvertisingId = "38400000-8cf0-11bd-b23e-10b96e40000d";
			UniqueIdentifier = "a1b2c3d4e5f60718"; Model = "Standin Phone 1"; OperatingSystem = "Android OS 8.1.0 / API-27";
			PackageName = "com.example.colormatch"; AppVersion = "1.0"; VersionCode = 1; PhonePermission = true;
			InstalledPackages.Clear(); StartedActivities.Clear();
		}

		internal static object Static(string className, string field)
		{
			switch (className + "." + field)
			{
				case "com.unity3d.player.UnityPlayer.currentActivity": return new AndroidJavaObject("android.app.Activity");
				case "android.content.Context.TELEPHONY_SERVICE": return "phone";
				case "android.provider.Settings$Secure.ANDROID_ID": return "android_id";
				case "android.content.Intent.ACTION_SEND": return "android.intent.action.SEND";
				case "android.content.Intent.EXTRA_SUBJECT": return "android.intent.extra.SUBJECT";
				case "android.content.Intent.EXTRA_TEXT": return "android.intent.extra.TEXT";
			}
			throw new Exception("java.lang.NoSuchFieldError: " + className + "." + field);
		}

		internal static object Answer(AndroidJavaObject target, string method, object[] args)
		{
			switch (target.className + "." + method)
			{
				case "android.app.Activity.getPackageManager": return new AndroidJavaObject("android.content.pm.PackageManager");
				case "android.app.Activity.getContentResolver": return new AndroidJavaObject("android.content.ContentResolver");
				case "android.app.Activity.getPackageName": return PackageName;
				case "android.app.Activity.getSystemService":
					return (string)args[0] == "phone" ? new AndroidJavaObject("android.telephony.TelephonyManager") : null;
				case "android.app.Activity.startActivity": StartedActivities.Add((AndroidJavaObject)args[0]); return null;
				case "android.content.pm.PackageManager.getLaunchIntentForPackage":
					return InstalledPackages.Contains((string)args[0]) ? new AndroidJavaObject("android.content.Intent") : null;
				// The package name and flags in args are ignored, so every package reports this
				// app's VersionCode and none raises NameNotFoundException as Android does.
				case "android.content.pm.PackageManager.getPackageInfo":
					var info = new AndroidJavaObject("android.content.pm.PackageInfo");
					info.fields["versionCode"] = VersionCode;
					return info;
				case "android.provider.Settings$Secure.getString": return (string)args[1] == "android_id" ? AndroidId : null;
				case "android.telephony.TelephonyManager.getDeviceId":
					if (!PhonePermission) throw new Exception("java.lang.SecurityException: getDeviceId: Neither user nor current process has android.permission.READ_PHONE_STATE.");
					return Imei;
				case "com.google.android.gms.ads.identifier.AdvertisingIdClient.getAdvertisingIdInfo":
					return new AndroidJavaObject("com.google.android.gms.ads.identifier.AdvertisingIdClient$Info");
				case "com.google.android.gms.ads.identifier.AdvertisingIdClient$Info.getId": return AdvertisingId;
				case "android.content.Intent.setAction": target.fields["action"] = args[0]; return target;
				case "android.content.Intent.setType": target.fields["type"] = args[0]; return target;
				case "android.content.Intent.putExtra": target.fields[(string)args[0]] = args[1]; return target;
				case "android.content.Intent.createChooser":
					var chooser = new AndroidJavaObject("android.content.Intent");
					chooser.fields["action"] = "android.intent.action.CHOOSER";
					chooser.fields["android.intent.extra.INTENT"] = args[0];
					chooser.fields["android.intent.extra.TITLE"] = args[1];
					return chooser;
			}
			// Java errors are thrown here, in Static and at getDeviceId as a plain
			// System.Exception carrying the Java error text, while Unity raises an
			// AndroidJavaException.
			throw new Exception("java.lang.NoSuchMethodError: " + target.className + "." + method + "(" + string.Join(", ", args.Select(a => a?.GetType().Name)) + ")");
		}
	}
}

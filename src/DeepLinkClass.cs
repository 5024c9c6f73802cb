using UnityEngine;

/// <summary>
/// Sits on the DeepLinkObj prefab; asks the device, through WebViewInterface, whether an app is
/// installed.
/// </summary>
public class DeepLinkClass : MonoBehaviour
{
	public static DeepLinkClass instance;

	void Awake()
	{
		instance = this;
	}

	public bool IsAppInstalled(string bundleID)
	{
		return WebViewInterface._Instance.IsAppInstalled(bundleID);
	}
}

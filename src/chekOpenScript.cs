using UnityEngine;

public class chekOpenScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// Asks the device, through WebViewInterface, whether the app with this bundle ID is installed.
	/// </summary>
	public bool IsAppInstalled(string bundleID) {
		return WebViewInterface._Instance.IsAppInstalled(bundleID);
	}
}

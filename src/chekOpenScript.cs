using UnityEngine;

public class chekOpenScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// Always returns false for any bundle ID.
	/// </summary>
	public bool IsAppInstalled(string bundleID) {
		return false;
	}
}

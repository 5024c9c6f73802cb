using UnityEngine;

public class testPrint : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Only logs "Clicked"; it has no other effect.
	/// </summary>
	public void printer()
	{
			print ("Clicked");
	}
}

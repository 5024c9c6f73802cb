using UnityEngine;

public class disableGameObjectBack : MonoBehaviour {

	public GameObject leadGO;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Hides leadGO; openLeaderBoard.LeaderboardShow shows it again.
	/// </summary>
	public void disableFun()
	{
		leadGO.SetActive (false);
	}
}

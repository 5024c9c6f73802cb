using UnityEngine;

public class openLeaderBoard : MonoBehaviour {

	public GameObject leadGO;

	/// <summary>
	/// Shows leadGO; disableGameObjectBack.disableFun hides it again.
	/// </summary>
	public void LeaderboardShow()
	{
		leadGO.SetActive (true);
	}
}

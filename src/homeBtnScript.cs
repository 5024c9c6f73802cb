/*
 * Shows the assigned menu object when menuSeen is called.
 */
using UnityEngine;

public class homeBtnScript : MonoBehaviour {

	public GameObject MenuGO;

	public void menuSeen()
	{
		MenuGO.SetActive (true);
	}
}

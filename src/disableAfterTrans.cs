/*
 * Hides the assigned menu object when menuDis is called.
 */
using UnityEngine;

public class disableAfterTrans : MonoBehaviour {

	public GameObject MenuGO;

	public void menuDis()
	{
		MenuGO.SetActive (false);
	}

}

/*
 * Enables the listed Animators on startGame. When this component is disabled, it stops them and
 * resets each one's Image color to coll.
 */
using UnityEngine;
using UnityEngine.UI;

public class startGameScript : MonoBehaviour {
	public Animator[] anims;
	public Color coll;

	public void startGame()
	{
		foreach (Animator _anim in anims) {
			_anim.enabled = true;
		}
	}

	void OnDisable()
	{
		foreach (Animator _anim in anims) 
		{
			_anim.enabled = false;
			_anim.gameObject.GetComponent<Image> ().color = coll;
		}
	}
}

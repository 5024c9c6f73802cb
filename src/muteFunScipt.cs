/*
 * Mute toggle button: it flips the shared SoundManager flag, saves it under the PlayerPrefs key
 * Mute as 1 or 0, and swaps its sprite each frame to match.
 */
using UnityEngine;
using UnityEngine.UI;

public class muteFunScipt : MonoBehaviour {

	public SoundManager soundMan;

	public Sprite muteOnSpr, muteOffSpr;

	private Image myImg;
	// Use this for initialization
	void Start () {
		myImg = this.GetComponent<Image> ();
	}
	
	/// <summary>
	/// Sprites are assigned only when they differ, so the icon also follows mute changes made by
	/// other scripts.
	/// </summary>
	void Update () {
		if (soundMan.isMute && myImg.sprite != muteOnSpr) {
			myImg.sprite = muteOnSpr;
		} else if (!soundMan.isMute && myImg.sprite != muteOffSpr) {
			myImg.sprite = muteOffSpr;
		}
	}

	public void MuteFun()
	{
		soundMan.isMute = !soundMan.isMute;
		if (soundMan.isMute) {
			PlayerPrefs.SetInt ("Mute", 1);
		} else {
			PlayerPrefs.SetInt ("Mute", 0);
		}

	}
}

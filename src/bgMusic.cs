/*
 * Holds references to a SoundManager and an AudioSource; its Start and Update do nothing.
 */
using UnityEngine;

public class bgMusic : MonoBehaviour {

	public SoundManager soundMang;
	public AudioSource aud;
	void Start () {
		
	}
	
	void Update () {
		
	}
}

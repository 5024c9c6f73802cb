/*
 * Keeps background audio alive across scene loads and, each frame, plays or stops it to follow the
 * SoundManager's mute flag.
 */
using UnityEngine;

public class bgSou : MonoBehaviour {

	public AudioSource aud;
	public SoundManager sounds;
	public bool isPaused;

	void Start () {
		DontDestroyOnLoad (transform);
	}

	// Update is called once per frame
	void Update () {
		if (sounds == null) {
			// After a scene load the old reference becomes null, so the lookup repeats every frame
			// until it finds one.
			sounds = GameObject.Find ("Canvas").GetComponent<SoundManager> ();
		}

		if (sounds == null) {
			return;
		}
		if (!sounds.isMute) {
			if (!aud.isPlaying) {
				aud.Play ();
			}
		} else if (sounds.isMute) {
			if (aud.isPlaying) {
				aud.Stop ();
			}
		}
	}
}

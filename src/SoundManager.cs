using UnityEngine;

/// <summary>
/// Holds the mute flag, saved under "Mute" by muteFunScipt, and plays the effects unless muted.
/// </summary>
public class SoundManager : MonoBehaviour
{
	public bool isMute;
	public AudioSource touchSound;
	public AudioSource failSound;
	public AudioSource successSound;

	void Awake()
	{
		isMute = PlayerPrefs.GetInt("Mute") == 1;
	}

	public void PlayTouch()
	{
		Play(touchSound);
	}

	public void PlayFail()
	{
		Play(failSound);
	}

	public void PlaySuccess()
	{
		Play(successSound);
	}

	void Play(AudioSource source)
	{
		if (!isMute)
		{
			source.Play();
		}
	}
}

using UnityEngine;

/// <summary>
/// Base of GameManager: the sound manager that sits beside it on the game "Canvas".
/// </summary>
public class MonoBehaviourHelper : MonoBehaviour
{
	private SoundManager _soundManager;

	public SoundManager soundManager
	{
		get
		{
			if (_soundManager == null)
			{
				_soundManager = GetComponent<SoundManager>();
			}
			return _soundManager;
		}
	}
}

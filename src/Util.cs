using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Level bookkeeping for GameManager: the current level in "CURRENT_LEVEL", the highest level
/// reached in "MAX_LEVEL", and the flag that marks a reload coming from game over.
/// </summary>
public static class Util
{
	private static bool restartFromGameOver;

	public static int GetCurrentLevel()
	{
		return PlayerPrefs.GetInt("CURRENT_LEVEL", 1);
	}

	public static void SetCurrentLevel(int level)
	{
		PlayerPrefs.SetInt("CURRENT_LEVEL", level);
		PlayerPrefs.Save();
	}

	public static void SetMaxLevel(int level)
	{
		if (level > PlayerPrefs.GetInt("MAX_LEVEL", 1))
		{
			PlayerPrefs.SetInt("MAX_LEVEL", level);
			PlayerPrefs.Save();
		}
	}

	public static bool RestartFromGameOver()
	{
		return restartFromGameOver;
	}

	public static void SetRestartFromGameOver()
	{
		restartFromGameOver = true;
	}

	public static void SetNotRestartFromGameOver()
	{
		restartFromGameOver = false;
	}

	public static void ReloadLevel()
	{
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
	}

	public static void CleanMemory()
	{
		System.GC.Collect();
	}
}

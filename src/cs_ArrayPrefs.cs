using UnityEngine;

/// <summary>
/// Saved progress in PlayerPrefs: the highest open level, the found cheeses, time ratings and
/// scores per stage, and the cheese total.
/// </summary>
public static class cs_ArrayPrefs
{
	/// <summary>
	/// Level 1 is always open, so nothing saved reads as 1.
	/// </summary>
	public static int LoadLevelProg()
	{
		return PlayerPrefs.GetInt("LevelProgress", 1);
	}

	public static void SaveLevelProg(int level)
	{
		PlayerPrefs.SetInt("LevelProgress", level);
		PlayerPrefs.Save();
	}

	public static int LoadInfoCollected(string key)
	{
		return PlayerPrefs.GetInt(key, 0);
	}

	public static void SaveInfoCollected(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
		PlayerPrefs.Save();
	}

	public static int LoadLevelScore(string stageName)
	{
		return PlayerPrefs.GetInt(stageName + "Score", 0);
	}

	public static void SaveLevelScore(string stageName, int score)
	{
		PlayerPrefs.SetInt(stageName + "Score", score);
		PlayerPrefs.Save();
	}
}

using UnityEngine;

/// <summary>
/// Level names and the progress kept per level in PlayerPrefs. Level 1 is always open.
/// </summary>
public class GameUtil
{
	public static string GetLevelName(int level)
	{
		return level > 0 ? "Level" + level : string.Empty;
	}

	public static int GetLevelBestTime(string levelName)
	{
		return PlayerPrefs.GetInt(levelName + "_best_time", 0);
	}

	public static void SetLeveBestTime(string levelName, int time)
	{
		PlayerPrefs.SetInt(levelName + "_best_time", time);
	}

	public static void UnlockLevel(string levelName)
	{
		PlayerPrefs.SetInt(levelName + "_unlocked", 1);
	}

	public static bool IsLevelUnlocked(string levelName)
	{
		return levelName == GetLevelName(1) || PlayerPrefs.GetInt(levelName + "_unlocked", 0) == 1;
	}
}

using UnityEngine;

/// <summary>
/// Movie maker progress in PlayerPrefs: one "movieMakerLevelN" flag per unlocked level. The DLC
/// follows the room story's "beatroommate" flag.
/// </summary>
public static class MovieMakerSaveManager
{
	private const string LevelKeyPrefix = "movieMakerLevel";
	private const string BeatRoommateKey = "beatroommate";

	public static void SetLevelUnlocked(int levelNumber, bool unlocked)
	{
		PlayerPrefs.SetInt(LevelKeyPrefix + levelNumber, unlocked ? 1 : 0);
	}

	public static bool IsLevelUnlocked(int levelNumber)
	{
		return PlayerPrefs.GetInt(LevelKeyPrefix + levelNumber, 0) > 0;
	}

	/// <summary>
	/// Every DLC scenario is the bonus for beating the room story, so the name does not matter.
	/// </summary>
	public static bool IsDLCUnlocked(string dlcName)
	{
		return PlayerPrefs.GetInt(BeatRoommateKey, 0) > 0;
	}

	/// <summary>
	/// Locks levels 1 to levelCount again; the DLC flag belongs to the room story and stays.
	/// </summary>
	public static void ClearAllLevelData(int levelCount)
	{
		for (int i = 1; i <= levelCount; i++)
		{
			PlayerPrefs.DeleteKey(LevelKeyPrefix + i);
		}
	}
}

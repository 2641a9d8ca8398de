using UnityEngine;

/// <summary>
/// Master mode runs in ten sections of ten hits (index 0 to 9).
/// </summary>
public static class MasterIndexUtil
{
	public static int GetIndex(int score)
	{
		return Mathf.Clamp(score / 10, 0, 9);
	}

	public static int GetIndex()
	{
		return PlayerPrefs.GetInt("MASTER_INDEX", 0);
	}

	public static void SetIndex(int score)
	{
		PlayerPrefs.SetInt("MASTER_INDEX", GetIndex(score));
	}

	/// <summary>
	/// Rocket move factor: one pass along a path takes Distance × factor × speedOffset seconds,
	/// so higher master indexes are faster.
	/// </summary>
	public static float GameSpeed()
	{
		if (PlayerPrefs.GetInt("MASTERMODE", 0) == 0)
		{
			return 1.5f;
		}
		return 1.5f - 0.08f * GetIndex();
	}
}

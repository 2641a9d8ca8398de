/*
 * Holds static ad and store switches and a lazily made instance. The first Instance read takes
 * HAS_STARTED, then stores 1, so HasStartedApplication is false only on the first launch.
 */
using UnityEngine;

public class GameSettings : ScriptableObject {

	public static bool IsPublicFreeStore = false;
	public static bool IAPDebugModeMaster = false;
	public static bool adBetweenLevels = true;
	public static bool adWhenSave = true;
	public static bool adShowOffline = true;

	static GameSettings _instance = null;

	public static GameSettings Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = CreateInstance(typeof(GameSettings)) as GameSettings;
				_instance.hasStarted = PlayerPrefs.GetInt("HAS_STARTED", 0) == 1;
				PlayerPrefs.SetInt("HAS_STARTED", 1);
			}

			return _instance;
		}
	}

	private bool hasStarted;

	// false only on the very first launch
	public bool HasStartedApplication
	{
		get
		{
			return hasStarted;
		}
	}

	/// <summary>
	/// Debug mode is kept in PlayerPrefs and read afresh on every get.
	/// </summary>
	public bool IsDebugMode
	{
		get
		{
			return PlayerPrefs.GetInt("DEBUG_MODE", 0) == 1;
		}
		set
		{
			PlayerPrefs.SetInt("DEBUG_MODE", value ? 1 : 0);
		}
	}

	public bool GameReplay { get; set; }
	public bool GameAdContinue { get; set; }
}

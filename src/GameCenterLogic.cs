/*
 * Lazily created ScriptableObject singleton that tracks sign-in state. onUserLogin routes a
 * successful sign-in to OnInitialize, which sets isInitialized, and a failure to
 * OnInitializeFailed, which logs the error and clears it; OnInitializeClose clears it on logout.
 * The setter is private, so only these callbacks change the flag.
 */
using UnityEngine;
using Prime31;

public class GameCenterLogic : ScriptableObject {

	static GameCenterLogic _instance = null;

	public static GameCenterLogic Instance
	{
		get 
		{
			if (_instance == null)
			{
				_instance = CreateInstance(typeof(GameCenterLogic)) as GameCenterLogic;
			}
			
			return _instance;
		}
	}

	bool _isInitialized;
	public bool isInitialized
	{
		get
		{
			return this._isInitialized;
		}
		private set
		{
			this._isInitialized = value;
		}
	}

	public void Initialize () {

	}

	void onUserLogin(bool _success, string _error)
	{
		if(_success)
		{
			Debug.Log("Sign-In Successfully");
		    OnInitialize();
		}
		else
		{
			Debug.Log("Sign-In Failed with error " + _error);
			OnInitializeFailed(_error);
		}
	}

	void OnInitialize()
	{
		Debug.Log("gc: init complete");
		isInitialized = true;
	}

	void OnInitializeClose()
	{
		Debug.Log("gc: init logout");
		isInitialized = false;
	}

	void OnInitializeFailed(string error)
	{
		Debug.Log("gc: init error: " + error);
		isInitialized = false;
	}

	public void reportAchievement(string id, float percent)
	{
	}


}

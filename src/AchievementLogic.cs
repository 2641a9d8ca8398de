/*
 * Lazily created ScriptableObject singleton for achievements: Instance builds it on first access,
 * and DelaySendOffline is a coroutine that waits ten seconds before calling
 * SendOfflineAchievements.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AchievementLogic : ScriptableObject {

	static AchievementLogic _instance = null;

	public static AchievementLogic Instance
	{
		get 
		{
			if (_instance == null)
			{
				_instance = CreateInstance(typeof(AchievementLogic)) as AchievementLogic;
			}
			
			return _instance;
		}
	}

	public void Initialize()
	{
	}

	IEnumerator DelaySendOffline()
	{
		yield return new WaitForSeconds(10);
		SendOfflineAchievements();
	}


	//utilities
	public void reportAchievement(int index,string id) {
	}

	public void SendOfflineAchievements()
	{
	}
}

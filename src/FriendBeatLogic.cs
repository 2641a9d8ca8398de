/*
 * Lazily created ScriptableObject singleton; Instance makes one on first access and returns that
 * same object on every later call.
 */
using UnityEngine;

public class FriendBeatLogic : ScriptableObject {

	static FriendBeatLogic _instance = null;

	public static FriendBeatLogic Instance
	{
		get 
		{
			if (_instance == null)
			{
				_instance = CreateInstance(typeof(FriendBeatLogic)) as FriendBeatLogic;
			}
			
			return _instance;
		}
	}
    
	public void Initialize () {

	}

    public void UpdateMyPosition(int score)
    {

    }
}

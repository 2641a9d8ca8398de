/*
 * Gives one shared LeadboardList through Instance, created by CreateInstance on first access and
 * then reused.
 */
using UnityEngine;

public class LeadboardList : ScriptableObject {

	static LeadboardList _instance = null;

	public static LeadboardList Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = CreateInstance(typeof(LeadboardList)) as LeadboardList;
			}

			return _instance;
		}
	}

	public void Initialize ()
	{

	}
}

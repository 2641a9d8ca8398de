/*
 * Provides one lazily created SaveLogic instance through Instance; its Initialize method has an
 * empty body.
 */
using UnityEngine;

public class SaveLogic : ScriptableObject {
	private static SaveLogic _instance = null;

	public static SaveLogic Instance {
		get {
			if( _instance == null )
				_instance = ScriptableObject.CreateInstance( typeof( SaveLogic ) ) as SaveLogic;

			return _instance;
		}
	}

	public void Initialize() {
	}
}

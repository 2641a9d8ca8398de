/*
 * Watches for the Escape key, which Unity reports for the Android back button, while the component
 * is enabled. On a press it logs, then either quits the application or raises OnTrigger, depending
 * on the chosen action.
 */
using UnityEngine;

public class AndroidBack : MonoBehaviour {

	public delegate void triggered ();
	public event triggered OnTrigger;

	public enum AndroidActions {Quit, Event};
	public AndroidActions action;

	private bool isEnabled;

	void OnEnable()
	{
		isEnabled = true;
	}
	
	void OnDisable()
	{
		isEnabled = false;
	}

	void Update() {
		if (isEnabled)
		{
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				Debug.Log ("Android Trigger: "+gameObject.name+", action: "+action);
				switch (action)
				{
				case AndroidActions.Quit:
				{
					Application.Quit();
					break;
				}

				case AndroidActions.Event:
				{
					// Subscribers are optional; with none, an Event press is only logged.
					if (OnTrigger != null)
						OnTrigger();
					break;
				}
				}
			}
		}
	}
}

/*
 * Debug overlay that, when show is set, draws a slider for a rocket value from 0 to 98. A button
 * passes the value to the scene's DebugController, and another button deletes all PlayerPrefs.
 * OnTVTrigger steps the value with D-pad left and right within the same range. Each press restarts
 * a five-second coroutine whose flag makes the next OnGUI pass apply the value as if the button
 * were pressed.
 */
using UnityEngine;
using System.Collections;
public class TmpDebugRocketStart : MonoBehaviour {
    public bool show = false;
    int currentValue = 0;
    bool keyForceUpdate = false;
    Coroutine tvInputTriggerCall = null;

	void OnEnable()
    {
    }
    void OnDisable()
    {
    }
    void OnTVTrigger(TVInput.TVInputActions key)
    {
        if(key == TVInput.TVInputActions.dPadLeft)
        {
            currentValue--;
            if (currentValue < 0)
                currentValue = 0;
            // Restarting the coroutine means only the last press in a burst applies, five seconds
            // after it.
            if (tvInputTriggerCall != null)
                StopCoroutine(tvInputTriggerCall);
            tvInputTriggerCall = StartCoroutine(DelayUpdateFromKey());
        }
        else if(key == TVInput.TVInputActions.dPadRight)
        {
            currentValue++;
            if (currentValue > 98)
                currentValue = 98;
            if (tvInputTriggerCall != null)
                StopCoroutine(tvInputTriggerCall);
            tvInputTriggerCall = StartCoroutine(DelayUpdateFromKey());
        }
    }
    IEnumerator DelayUpdateFromKey()
    {
        yield return new WaitForSeconds(5);
        this.keyForceUpdate = true;
    }
    void OnGUI()
    {
        if (show)
        {
            float w = Screen.width / 2.2f;
            float h = Screen.height / 25f;
            float spacing = h / 10f;

            Rect rect = new Rect(Screen.width / 2 - w / 2, Screen.height - (h * 2) - (spacing*2), w, h);
            currentValue = (int) GUI.HorizontalSlider(rect, currentValue, 0, 98);
            GUI.Label(new Rect(Screen.width / 2 - w / 2, Screen.height - h - 10, w / 2, h), "Rocket " + currentValue);
            // keyForceUpdate is only acted on while show is true; otherwise it stays set until the
            // overlay is shown.
            if (GUI.Button(new Rect(Screen.width / 2 - w / 2 + w / 2, Screen.height - h - spacing, w / 2, h), "Set value") || this.keyForceUpdate)
            {
                this.keyForceUpdate = false;
                DebugController debugController = UnityEngine.Object.FindObjectOfType(typeof(DebugController)) as DebugController;
                debugController.rockets = currentValue;
                debugController.SetRockets();
            }

            if (GUI.Button(new Rect(Screen.width - w / 2, Screen.height - h - spacing, w / 2, h), "Clear all data"))
            {
                PlayerPrefs.DeleteAll();
            }
        }
    }

}

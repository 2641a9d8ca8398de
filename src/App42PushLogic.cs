using UnityEngine;
using System;
#if UNITY_IPHONE
#endif

public class App42PushLogic : MonoBehaviour {

    static App42PushLogic _instance = null;

    public static App42PushLogic Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(App42PushLogic)) as App42PushLogic;
            }

            return _instance;
        }
    }

    // Use this for initialization
    public void Start () {

    }

    public void StoreDeviceId(string deviceId)
    {
        
    }

    public void OnGCMMessageSuccess(string msg)
    {

    }

    public void OnGCMLastMessageSuccess(String msg)
    {
        if(msg != null)
        {
            Debug.Log("Push Message is Here: " + msg);
        }
    }
}

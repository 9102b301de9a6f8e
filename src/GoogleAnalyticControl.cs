/*
 * Wraps the GoogleAnalyticsV3 component on the same object to time each screen. SceneInit restarts
 * the session and its timer. ThrowData logs an event with the elapsed seconds and logs the screen,
 * then StopSession restarts the session. instance is set only in Awake, so it is null until this
 * component wakes.
 */
using UnityEngine;

public class GoogleAnalyticControl : MonoBehaviour {

	static GoogleAnalyticControl _instance;
    public static GoogleAnalyticControl instance
    {
        get {return _instance;}
        set {_instance = value;}
    }
    
    GoogleAnalyticsV3 gav3;
    
    void Awake()
    {
        _instance = this;
        gav3 = GetComponent<GoogleAnalyticsV3>();
    }
    
    public void SceneInit()
    {
        gav3.StopSession();
        gav3.StartSession();
        gav3.time = 0.0f;
        gav3.isTimerStart = true;
    }
    
    public void ThrowData(int i, string s)
    {
        gav3.LogEvent(GlobalMethod.instance.ReturnBundleIndentifier(), i.ToString(), s, (long)gav3.time);
        gav3.LogScreen(i.ToString());
        StopSession();
    }
    
    public void StopSession()
    {
        gav3.isTimerStart = false;
        gav3.StopSession();
        gav3.Dispose();
        gav3.StartSession();
    }
}

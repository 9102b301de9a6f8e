/*
 * Holds the app-wide settings and runtime flags that other components read through a shared
 * singleton, located the same way as GlobalMethod's. Identifiers and URLs shape file paths and
 * requests. The isCheck flags coordinate startup loading and scene changes between Initialize and
 * GlobalMethod.
 */
using UnityEngine;
using System.Collections.Generic;

public class GlobalValue : MonoBehaviour
{
    static GlobalValue _instance;
    public static GlobalValue instance
    {
        get {
            if(!_instance)
            {
                _instance = FindObjectOfType(typeof(GlobalValue)) as GlobalValue;
            }
			
				if(!_instance)
				{
	                if(GameObject.Find("GameManager"))
	                {
	                    _instance = GameObject.Find("GameManager").AddComponent(typeof(GlobalValue)) as GlobalValue;
	                }
	                else
	                {
	                    GameObject obj = new GameObject();
	                    _instance = obj.AddComponent(typeof(GlobalValue)) as GlobalValue;
	                }
				}
            return _instance;
        }
    }
    
    void Awake()
    {
        _instance = this;
    }

	[HideInInspector]
	public LocationInfo locationInfo;
	[HideInInspector]
    public LocationService locationService;

    /// <summary>
    /// Selects the quiz and credit file names, the bundle id and the key into the version JSON;
    /// Initialize swaps the names "plugin" and "container" for "platform".
    /// </summary>
    public string project_Identifier = "solareclipse";
    public string apple_ID = "YOUR_APPLE_APP_ID";
    [HideInInspector]
    public string local_File_URL = "/mnt/sdcard/Android/data/";
    [HideInInspector]
    public string local_File_URL2 = "/storage/sdcard0/Android/data/";
    [HideInInspector]
    public string dorlefen_URL = "https://vs.dorlefen.example/data/";
    [HideInInspector]
    public string dataThrowURL = "http://vs.dorlefen.example/useranswer.php";
    [HideInInspector]
    public string google_Analytics_Gcm_Project_ID = "YOUR_GCM_PROJECT_ID";
    public string google_Analytics_API_Key = "YOUR_API_KEY";
    
    /// <summary>
    /// Initialize.OnHttpRequest sets isCheckQuiz and isCheckCredit once each server response is
    /// handled, and Initialize.Update waits for both before leaving the scene.
    /// </summary>
    [HideInInspector]
    public bool isCheckQuiz;
    [HideInInspector]
    public bool isCheckCredit;
    [HideInInspector]
    public bool isCheckSceneChange;
    [HideInInspector]
    public bool isTestVersion;
    
    /// <summary>
    /// Initialize.SettingAppList rebuilds this list from the server's "total" array or from the
    /// cached copy.
    /// </summary>
    [HideInInspector]
    public List<string> appList;
    [HideInInspector]
    public List<string> purchaseList;
}

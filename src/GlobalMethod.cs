/*
 * Gives the app one shared helper component that builds local file paths, server and store URLs
 * from the settings on GlobalValue, guards scene loads and posts quiz answers. All four scene-move
 * methods check and set GlobalValue.isCheckSceneChange, so only one async load starts at a time.
 * The flag is cleared again when this component is enabled or a level finishes loading. Throw
 * formats an answer record and hands it to Throwing. Throwing posts the record and keeps failed
 * fresh records in the "quizData" PlayerPrefs queue, which Initialize replays at startup.
 */
using UnityEngine;
using System.Collections;

public class GlobalMethod : MonoBehaviour
{
    static GlobalMethod _instance;
    /// <summary>
    /// The getter first looks for an existing component in the scene. If there is none, it adds one
    /// to the object named "GameManager", and only when that object is missing does it create a new
    /// empty GameObject to hold it.
    /// </summary>
    public static GlobalMethod instance
    {
        get {
            if(!_instance)
            {
                _instance = FindObjectOfType(typeof(GlobalMethod)) as GlobalMethod;
            }
			
				if(!_instance)
				{
	                if(GameObject.Find("GameManager"))
	                {
	                    _instance = GameObject.Find("GameManager").AddComponent(typeof(GlobalMethod)) as GlobalMethod;
	                }
	                else
	                {
	                    GameObject obj = new GameObject();
	                    _instance = obj.AddComponent(typeof(GlobalMethod)) as GlobalMethod;
	                }
				}
            return _instance;
        }
    }
    
    void Awake()
    {
        // Awake replaces whatever the getter cached, so the component that woke last becomes the
        // shared one.
        _instance = this;
    }
    
    void OnEnable()
    {
        // Clearing the flag here and in OnLevelWasLoaded releases the guard set by the MoveScene
        // methods; without it no later scene change would start.
        GlobalValue.instance.isCheckSceneChange = false;
    }
    
    void OnLevelWasLoaded()
    {
        GlobalValue.instance.isCheckSceneChange = false;
    }
    
    public string ReturnAndroidFileDirPath()
    {
        // Joins the first local file root, the bundle identifier and "/files/".
        // ReturnAndroidFileDirPath2 gives the same path under the second root, and the loaders in
        // Initialize try both.
        return GlobalValue.instance.local_File_URL + ReturnBundleIndentifier() + "/files/";
    }
    
    public string ReturnAndroidFileDirPath2()
    {
        return GlobalValue.instance.local_File_URL2 + ReturnBundleIndentifier() + "/files/";
    }
    
    public string ReturnBundleIndentifier()
    {
        // The prefix is fixed and only project_Identifier varies. The same id feeds the local data
        // paths, the Android store link, the answer records and the analytics events.
        return "com.dorlefen." + GlobalValue.instance.project_Identifier;
    }
    
    public void MoveScene(int i)
    {
        // A call made while a load is pending is dropped rather than queued.
        if(GlobalValue.instance.isCheckSceneChange)
            return;
        
        GlobalValue.instance.isCheckSceneChange = true;
        StartCoroutine(Move(i));
    }
    
    public void MoveScene(string s)
    {
        if(GlobalValue.instance.isCheckSceneChange)
            return;

        GlobalValue.instance.isCheckSceneChange = true;
        StartCoroutine(Move(s));
    }
    
    public void MovePrevScene()
    {
        if(GlobalValue.instance.isCheckSceneChange)
            return;
        
        GlobalValue.instance.isCheckSceneChange = true;
        // Works from the build index of the current level, so the target is the scene listed just
        // before it in the build settings; MoveNextScene takes the one just after.
        StartCoroutine(Move(Application.loadedLevel - 1));
    }
    
    public void MoveNextScene()
    {
        if(GlobalValue.instance.isCheckSceneChange)
            return;
        
        GlobalValue.instance.isCheckSceneChange = true;
        StartCoroutine(Move(Application.loadedLevel + 1));
    }
    
    IEnumerator Move(int i)
    {
        // Yielding the AsyncOperation keeps the coroutine alive until the load completes; nothing
        // runs after it.
        AsyncOperation scene = Application.LoadLevelAsync(i);
        
        yield return scene;
    }
    
    IEnumerator Move(string str)
    {
        AsyncOperation scene = Application.LoadLevelAsync(str);
        
        yield return scene;
    }
    
    public string ReturnQuizURL()
    {
        // The quiz and credit names follow the same pattern as the local file names built in
        // Initialize.ClientCheck, so a server file and its local copy share a name.
        return GlobalValue.instance.dorlefen_URL + "com_dorlefen_" + GlobalValue.instance.project_Identifier + "_question.json";
    }
    
    public string ReturnCreditURL()
    {
        return GlobalValue.instance.dorlefen_URL + "com_dorlefen_" + GlobalValue.instance.project_Identifier + "_credit.json";
    }
    
    public string ReturnVersionURL()
    {
        return GlobalValue.instance.dorlefen_URL + "version.json";
    }
    
    public string ReturnAndroidMarketURL()
    {
        return "https://play.google.com/store/apps/details?id=" + instance.ReturnBundleIndentifier();
    }
    
    public string ReturnIosMarketURL()
    {
        return "itms-apps://itunes.apple.com/app/id" + GlobalValue.instance.apple_ID;
    }
    
    public string ReturnIosReviewURL()
    {
        return "http://itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?pageNumber=0&sortOrdering=1&type=Purple+Software&mt=8&id=" + GlobalValue.instance.apple_ID;
    }
    
    public void SettingLocation()
	{
		GlobalValue.instance.locationService = Input.location;
		// Starts the location service with an accuracy and update distance of 0.5. lastData is
		// sampled once here and is not refreshed by this method.
		GlobalValue.instance.locationService.Start(0.5f, 0.5f);
		GlobalValue.instance.locationInfo = GlobalValue.instance.locationService.lastData;
	}
    
    public string ReturnSceneNumber()
    {
        string str = Application.loadedLevelName;
        str = str.ToLower();
        string result;
        // Scene names are compared in lower case, and each named screen maps to a fixed negative
        // code.
        switch(str)
        {
            case "logo":
                result = "-1";
                break;
            case "intro":
                result = "-1";
                break;
            case "main":
                result = "-2";
                break;
            case "home":
                result = "-2";
                break;
            case "quiz":
                result = "-3";
                break;
            case "credit":
                result = "-4";
                break;
            default:
                // Any other scene returns its last character, e.g. "Scene3" gives "3".
                result = str.Substring(str.Length - 1, 1);
                break;
        }
        
        return result;
    }
    
    /// <summary>
    /// Builds one record of six backtick-separated fields: bundle id, push ID, checkNum, 1-based
    /// question number, answer and solve time, e.g. "com.dorlefen.solareclipse`id`1`4`2`12.5".
    /// </summary>
    public void Throw(int checkNum, int qNum, string correctAnswer, string solveTime, bool isSave)
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        sb.Append(instance.ReturnBundleIndentifier());
        sb.Append("`");
        sb.Append(PlayerPrefs.GetString("pushID"));
        sb.Append("`");
        sb.Append(checkNum);
        sb.Append("`");
        // qNum is 0-based on input and is sent 1-based; the replay in Initialize turns field 3
        // back to 0-based, so a replayed record goes out as it was first built.
        sb.Append((qNum + 1));
        sb.Append("`");
        sb.Append(correctAnswer);
        sb.Append("`");
        sb.Append(solveTime);

        StartCoroutine(Throwing(sb.ToString(), isSave));
    }
    
    /// <summary>
    /// isSave true means a fresh answer that is queued on failure; false means a replay of queued
    /// data, whose success takes that record out of the queue.
    /// </summary>
    IEnumerator Throwing(string str, bool isSave)
    {
        yield return new WaitForEndOfFrame();
        WWWForm form = new WWWForm();
        form.AddField("user_response", str);
        // Supplying a WWWForm makes WWW send a POST with the record in the "user_response" field.
        WWW w = new WWW(GlobalValue.instance.dataThrowURL, form);
        
        yield return w;
        
        if(w.error != null)
        {
            if(isSave)
            {
                string saveStr;
                if(PlayerPrefs.HasKey("quizData"))
                {
                    // Failed records are joined with "~", e.g. a stored "A" plus a new "B" becomes
                    // "A~B", which is the separator Initialize.throwingSolvedQuizData splits on.
                    System.Text.StringBuilder sb = new System.Text.StringBuilder();
                    sb.Append(PlayerPrefs.GetString("quizData"));
                    sb.Append("~");
                    sb.Append(str);
                    saveStr = sb.ToString();
                }
                else
                {
                    saveStr = str;
                }
                
                print("error : " + w.error + ", message : " + saveStr);
                PlayerPrefs.SetString("quizData", saveStr);
            }

            print(w.error);
        }
        else
        {
            if(PlayerPrefs.HasKey("quizData") && !isSave)
            {
                // Takes only this record out of the queue, so replays in the same batch that fail
                // stay queued; the key goes once the queue is empty.
                System.Collections.Generic.List<string> queue = new System.Collections.Generic.List<string>(PlayerPrefs.GetString("quizData").Split('~'));
                // List.Remove drops only the first equal entry, so two identical queued records
                // need two successful replays.
                queue.Remove(str);
                if(queue.Count == 0)
                    PlayerPrefs.DeleteKey("quizData");
                else
                    PlayerPrefs.SetString("quizData", string.Join("~", queue.ToArray()));
            }
        }
    }

    public string CheckPlatform()
    {
        string result = string.Empty;
        
        // The result is always "android"; Initialize uses it as the key into the server version
        // JSON.
        result = "android";
        
        return result;
    }
    
    public bool InternetStatus()
    {
        // Only NotReachable counts as offline. Carrier or local-network reachability returns true
        // without any request to a server.
        if(Application.internetReachability == NetworkReachability.NotReachable)
        {
            return false;
        }
        
        return true;
    }
}

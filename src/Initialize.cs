/*
 * Runs the startup scene. It records a screen-ratio flag, reads a push ID and language from a file
 * written on the device, replays queued quiz answers, and checks versions. Local quiz and credit
 * JSON files are compared with the server copies and rewritten when the server copy is newer.
 * Update waits for GlobalValue.isCheckQuiz and isCheckCredit, then Finish moves on no sooner than
 * minimumReadyTime. Start forces the move after limitTimeInLoading. The object survives scene
 * loads.
 */
using UnityEngine;
using System.Collections;

public class Initialize : MonoBehaviour
{
    /// <summary>
    /// Device data file found by LoadData; GetAndroidNativeData reads it and then deletes it.
    /// </summary>
    string path;
    /// <summary>
    /// Seconds summed by Update until loading finishes; Finish reuses it for the remaining wait.
    /// </summary>
    float time;
    [HideInInspector]
    public SimpleJSON.JSONNode quizClientOpenNode
    {
        get {return quizClientNode;}
    }
    [HideInInspector]
    public SimpleJSON.JSONNode creditClientOpenNode
    {
        get {return creditClientNode;}
    }
    
    WWWHelper helper;
    /// <summary>
    /// Project identifier, or "platform"; it is both the key into the version JSON and part of the
    /// local file names.
    /// </summary>
    string name;
    string platform;
    SimpleJSON.JSONNode quizClientNode;
    SimpleJSON.JSONNode quizServerNode;
    SimpleJSON.JSONNode creditClientNode;
    SimpleJSON.JSONNode creditServerNode;
    SimpleJSON.JSONNode versionNode;
    string creditFileName;
    string creditPath;
    string creditUrl;
    string quizFileName;
    string quizPath;
    string quizUrl;
    /// <summary>
    /// Each value comes from the "version" field of its JSON, and the server copy is written only
    /// when its version is larger.
    /// </summary>
    int creditClientVersion = 0;
    int creditServerVersion = 0;
    int quizClientVersion = 0;
    int quizServerVersion = 0;
    /// <summary>
    /// Each flag is set once its local file has been read or created; ServerCheck polls until both
    /// are true before contacting the server.
    /// </summary>
    bool isQuizCreateFlag = false;
    bool isCreditCreateFlag = false;
    int checkCount = 0;
    float limitTimeInLoading = 5.0f;
    float minimumReadyTime = 5.0f;
    AdFresca.Plugin plugin = AdFresca.Plugin.Instance;
    /// <summary>
    /// Starts true so Update does nothing before Start runs init. It is set true again once Finish
    /// is scheduled, so Update schedules it only once.
    /// </summary>
    bool isFinish = true;
    bool isPluginStarted = false;
    static Initialize _instance;
    public static Initialize instance
    {
        get {return _instance;}
        set {_instance = value;}
    }
    
    void Awake()
    {
        _instance = this;
    }
    // Use this for initialization
    IEnumerator Start ()
    {
        helper = WWWHelper.instance;
        // Keeps this object and its running coroutines alive after MoveNextScene loads the next
        // scene.
        DontDestroyOnLoad(gameObject);
        init();
        isFinish = false;

        yield return new WaitForSeconds(limitTimeInLoading);

        // Fallback: if no Finish has run by now, the scene advances anyway, and MoveNextScene's
        // guard drops the call if a load has already started.
        if(!isFinish)
            GlobalMethod.instance.MoveNextScene();
    }
    
    void Update()
    {
        if(isFinish)
            return;
        
        if(GlobalValue.instance.isCheckCredit && GlobalValue.instance.isCheckQuiz)
        {
            isFinish = true;
            StartCoroutine(Finish());
        }
        
        time += Time.deltaTime;
    }
    
    IEnumerator Finish()
    {
        isFinish = true;
        yield return new WaitForEndOfFrame();
        
        // E.g. data ready at 1.5 s waits 5 − 1.5 = 3.5 s more, while data ready at 6 s moves at
        // once.
        if(time < minimumReadyTime)
        {       
            time = minimumReadyTime - time;
            yield return new WaitForSeconds(time);
            GlobalMethod.instance.MoveNextScene();
        }
        else
        {
            GlobalMethod.instance.MoveNextScene();                  
        }
    }
    
    void init()
    {
        PlayerPrefs.SetInt("Tutorial6", 0);
        // Computed once and cached. Width and height are divided by their greatest common divisor,
        // so 1024x768 gives gcd 256 and a 4:3 ratio, storing 0. Any other ratio, such as 1920x1080
        // giving 16:9, stores 1.
        if(!PlayerPrefs.HasKey("ios"))
        {
            int wid = Screen.width;
            int hei = Screen.height;
            int n = gdc(wid, hei);
            int w = wid / n;
            int h = hei / n;
            print("w : " + w + ", h : " + h);
            if(w == 4 && h == 3)
            {
                PlayerPrefs.SetInt("ios", 0);
            }
            else
            {
                PlayerPrefs.SetInt("ios", 1);
            }
        }
        name = GlobalValue.instance.project_Identifier;
        // Any of these four names becomes "platform", which makes VersionCheck load the app list
        // instead of quiz data.
        if(string.Equals(name, "Plugin") || string.Equals(name, "plugin") || string.Equals(name, "Container") || string.Equals(name, "container"))
            name = "platform";
        platform = GlobalMethod.instance.CheckPlatform();
        
        // The device file is polled only while no push ID is stored.
        if(!PlayerPrefs.HasKey("pushID"))
            StartCoroutine("LoadData");
        
        if(PlayerPrefs.HasKey("quizData"))
        {
            // Queued answers are resent before the version check, each with isSave false, so a
            // successful send removes that record from the queue.
            throwingSolvedQuizData();
        }

        StartCoroutine(VersionCheck());
    }
    
    void throwingSolvedQuizData()
    {
        string[] strs;
        string str = PlayerPrefs.GetString("quizData");
        strs = str.Split(new char[] {'~'});
        
        for(int i = 0; i < strs.Length; i++)
        {                   
            string[] tempStrs = new string[6];
            tempStrs = strs[i].Split(new char[] {'`'});
            // Fields 2 to 5 are passed back to Throw, while the bundle id and push ID are taken
            // from the current values rather than read from the record.
            GlobalMethod.instance.Throw(int.Parse(tempStrs[2]), int.Parse(tempStrs[3]) - 1, tempStrs[4], tempStrs[5], false);
        }
    }
    
    IEnumerator LoadData()
    {
        yield return new WaitForEndOfFrame();
        if(!isPluginStarted)
        {
            // The flag keeps the plugin from being set up again on each retry.
            isPluginStarted = true;
            plugin.Init(GlobalValue.instance.google_Analytics_Gcm_Project_ID);
            plugin.SetNativeData(GlobalValue.instance.google_Analytics_API_Key);
            plugin.StartSession();
        }
        
        yield return new WaitForSeconds(2f);
        // Tries the known locations in order; if none exists it restarts itself, polling about
        // every two seconds until the native side writes the file (the plugin is set up once).
        if(System.IO.File.Exists(Application.persistentDataPath + "/deviceData.txt"))
        {
            path = Application.persistentDataPath + "/deviceData.txt";
            GetAndroidNativeData();   
        }
        else if(System.IO.File.Exists(Application.dataPath + "/deviceData.txt"))
        {
            path = Application.dataPath + "/deviceData.txt";
            GetAndroidNativeData();
        }
        else if(System.IO.File.Exists(GlobalMethod.instance.ReturnAndroidFileDirPath() + "deviceData.txt"))
        {
            path = GlobalMethod.instance.ReturnAndroidFileDirPath() + "deviceData.txt";
            GetAndroidNativeData();
        }
        else if(System.IO.File.Exists(GlobalMethod.instance.ReturnAndroidFileDirPath2() + "deviceData.txt"))
        {
            path = GlobalMethod.instance.ReturnAndroidFileDirPath2() + "deviceData.txt";
            GetAndroidNativeData();
        }
        else
        {
            StartCoroutine("LoadData");
        }
    }

    public void GetAndroidNativeData()
    {               
        System.IO.FileStream fs = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read);
        System.IO.StreamReader reader = new System.IO.StreamReader(fs);
        
        long length = fs.Length;
        
        int i = 0;
        
        while(true)
        {
            // Each line is read as key and value. A non-empty pushID is stored, lang sets the
            // language only when none is chosen, and other keys are just logged.
            string str = reader.ReadLine();
            if(str == null)
            {
                Debug.Log("return");
                break;
            }
            else
            {
                // Only the text between the first and second colon is used as the value.
                string[] strs = str.Split(':');
                if(strs[0] == "pushID" && strs[1] != string.Empty && strs[1] != null)
                    PlayerPrefs.SetString("pushID", strs[1]);
                else if(strs[0] == "lang" && !PlayerPrefs.HasKey("Language"))
                    ReceiveLang(strs[1]);
                else
                    Debug.Log(strs[0] + " : " + strs[1]);
            }
            
            i++;
        }       
        
        reader.Close();
        fs.Close();
        // Deleting the file means its data is consumed once.
        System.IO.File.Delete(path);
    }
    
    public void ReceiveLang(string lang)
    {
        if(PlayerPrefs.HasKey("Language"))
            return;
            
        // Matching uses substrings, e.g. "ko_KR" contains "ko" and selects Korean; the first rule
        // that matches wins, and unmatched codes fall back to English.
        if(lang.Contains("kr") || lang.Contains("ko"))
            PlayerPrefs.SetString("Language", "한국어");
        else if(lang.Contains("jp") || lang.Contains("ja"))
            PlayerPrefs.SetString("Language", "日本語");
        else if(lang.Contains("zh") || lang == "china")
            PlayerPrefs.SetString("Language", "中文");
        else
            PlayerPrefs.SetString("Language", "English");
    }
    
    public void ReceiveID(string s)
    {
        // Overwrites any earlier push ID without checks.
        PlayerPrefs.SetString("pushID", s);
    }

    int gdc(int a, int b)
    {
        int n;
        int r = 0;
        
        // Trial division over 1 to min(a, b) keeps the last common divisor found, so 1024x768
        // checks 768 candidates.
        int num = (a < b) ? a : b;
        
        for (n = 1; n <= num; n++)  // 구해야 할 값 n (1 <= n <= num) 
        {
            if (a % n == 0 && b % n == 0)   // 두 수의 나머지가 0이 되는 n을 찾음 
                r = n; // 제일 큰 값을 저장 
        }
        return r;
    }
    
    IEnumerator VersionCheck()
    {
        // Online with the version file fetched: versions are compared, then the app list is built
        // (platform) or ClientCheck runs. If the fetch fails, the cached list is used and
        // ClientCheck runs for apps. Offline: platform finishes with the cached list, and apps go
        // straight to ClientCheck.
        if(GlobalMethod.instance.InternetStatus())
        {
            string v;
            WWW www = new WWW(GlobalMethod.instance.ReturnVersionURL());
            yield return www;
            
            if(www.error == null)
            {
                versionNode = SimpleJSON.JSONNode.Parse(www.text);
                if(PlayerPrefs.HasKey("version"))
                    v = PlayerPrefs.GetString("version");
                else
                    v = "1.0.0";

                string[] version = v.Split('.');
                // Packs "major.minor.patch" into one integer, e.g. "1.2.3" gives 100000000 + 20000
                // + 3 = 100020003. Versions then compare numerically while minor and patch stay
                // below 10000.
                int clientVersion = int.Parse(version[0]) * 100000000 + int.Parse(version[1]) * 10000 + int.Parse(version[2]);

                // The server version is read from versionNode[name][platform], e.g.
                // ["solareclipse"]["android"].
                v = (string)versionNode[name][platform];
                version = v.Split('.');
                int serverVersion = int.Parse(version[0]) * 100000000 + int.Parse(version[1]) * 10000 + int.Parse(version[2]);
                
                // A stored local version above the server's marks this as a test build.
                if(clientVersion > serverVersion)
                    GlobalValue.instance.isTestVersion = true;
                
                if(string.Equals(name, "platform"))
                    SettingAppList(0);
                else
                    ClientCheck();
            }
            else
            {
                SettingAppList(1);
                print("[ERROR : " + www.error + " ]");
                if(!string.Equals(name, "platform"))
                    ClientCheck();
            }
        }
        else
        {
            print("[WARNING : not connect internet]");
            if(string.Equals(name, "platform"))
            {
                SettingAppList(1);
                StartCoroutine(Finish());
            }
            else
                ClientCheck();
        }
    }
    
    /// <summary>
    /// 0 reads the server's "total" array and caches it "~"-joined in "TotalAppList". Any other
    /// value splits the cached list back, or uses and caches a built-in default of three entries.
    /// </summary>
    void SettingAppList(int swtich)
    {
        GlobalValue.instance.appList = new System.Collections.Generic.List<string>();
        if(swtich == 0)
        {
            int count = versionNode["total"].Count;
            string str = string.Empty;
            for(int i = 0; i < count; i++)
            {
                GlobalValue.instance.appList.Add((string)versionNode["total"][i]);
                str += (string)versionNode["total"][i];
                if(i != count - 1)
                    str += "~";
            }

            PlayerPrefs.SetString("TotalAppList", str);
        }
        else
        {
            if(PlayerPrefs.HasKey("TotalAppList"))
            {
                string str = PlayerPrefs.GetString("TotalAppList");
                string[] strs = str.Split('~');
                for(int i = 0; i < strs.Length; i++)
                {
                    GlobalValue.instance.appList.Add(strs[i]);
                }
            }
            else
            {
                GlobalValue.instance.appList.Add("moonphase");
                GlobalValue.instance.appList.Add("hot");
                GlobalValue.instance.appList.Add("gravity");
                PlayerPrefs.SetString("TotalAppList", "moonphase~hot~gravity");
                // Only this default branch calls Finish itself.
                StartCoroutine(Finish());
            }
        }
    }
    
    void SettingPurchaseList()
    {
        
    }
    
    
    public void ClientCheckInContainer(string name)
    {
        // Overwrites the name and platform fields, so later file paths and writes use the given
        // app name.
        this.name = name;
        this.platform = GlobalMethod.instance.CheckPlatform();
        
        ClientCheck();
    }
    
    void ClientCheck()
    {
        // Each file is looked for in this order: an existing file in the first root, an existing
        // file in the second root, then a new file in the second root if its directory exists,
        // then one in the first root. Found files go to GetClientVersion and new ones to
        // FileCreate.
        quizFileName = "com_dorlefen_" + name + "_question.json";
        creditFileName = "com_dorlefen_" + name + "_credit.json";
        quizPath = GlobalMethod.instance.ReturnAndroidFileDirPath() + quizFileName;
        creditPath = GlobalMethod.instance.ReturnAndroidFileDirPath() + creditFileName;
        
        if(System.IO.File.Exists(quizPath))
            StartCoroutine(GetClientVersion(quizPath));
        else if(System.IO.File.Exists(GlobalMethod.instance.ReturnAndroidFileDirPath2() + quizFileName))
        {
            quizPath = GlobalMethod.instance.ReturnAndroidFileDirPath2() + quizFileName;
            StartCoroutine(GetClientVersion(quizPath));
        }
        else if(System.IO.Directory.Exists(GlobalValue.instance.local_File_URL2))
        {
            quizPath = GlobalMethod.instance.ReturnAndroidFileDirPath2() + quizFileName;
            StartCoroutine(FileCreate(quizFileName, quizPath));
        }
        else if(System.IO.Directory.Exists(GlobalValue.instance.local_File_URL))
            StartCoroutine(FileCreate(quizFileName, quizPath));
        else
            print("[Error : Unkwon quiz path]");

        if(System.IO.File.Exists(creditPath))
            StartCoroutine(GetClientVersion(creditPath));
        else if(System.IO.File.Exists(GlobalMethod.instance.ReturnAndroidFileDirPath2() + creditFileName))
        {
            creditPath = GlobalMethod.instance.ReturnAndroidFileDirPath2() + creditFileName;
            StartCoroutine(GetClientVersion(creditPath));
        }
        else if(System.IO.Directory.Exists(GlobalValue.instance.local_File_URL2))
        {
            creditPath = GlobalMethod.instance.ReturnAndroidFileDirPath2() + creditFileName;
            StartCoroutine(FileCreate(creditFileName, creditPath));
        }
        else if(System.IO.Directory.Exists(GlobalValue.instance.local_File_URL))
            StartCoroutine(FileCreate(creditFileName, creditPath));
        else
            print("[Error : Unkwon credit path]");
        
        // Starts whether or not either file was found; ServerCheck itself waits for both flags.
        StartCoroutine(ServerCheck());
    }
    
    IEnumerator ServerCheck()
    {
        // Rechecks every second. If a file could be neither found nor created, its flag stays
        // false and this keeps polling, leaving the Start timeout to advance the scene.
        yield return new WaitForSeconds(1f);
        
        if(isQuizCreateFlag && isCreditCreateFlag)
        {
            if(GlobalMethod.instance.InternetStatus())
            {
            print(helper + "/");
                helper.OnHttpRequest += OnHttpRequest;
                // Request ids 1 and 2 tell OnHttpRequest whether a response is quiz or credit
                // data.
                helper.get(1, GlobalMethod.instance.ReturnQuizURL());
                
                helper.OnHttpRequest += OnHttpRequest;
                helper.get(2, GlobalMethod.instance.ReturnCreditURL());
            }
            else
            {
                print("internet not connect");
                StartCoroutine(Finish());
            }
        }
        else
        {
            StartCoroutine(ServerCheck());
        }
    }

    IEnumerator GetClientVersion(string path)
    {
        WWW www = new WWW("file:///" + path);
        yield return www;
        
        if(www.error != null)
        {
            print("path : " + path + " | get client error : " + www.error);
            // On a read error Finish runs, so the scene advances without server data.
            StartCoroutine(Finish());
        }
        else
        {
            // The path is compared with creditPath to choose which node to fill; any other path
            // counts as quiz.
            if(path == creditPath)
            {
                creditClientNode = SimpleJSON.JSONNode.Parse(www.text);
    
                yield return new WaitForSeconds(2f);
                creditClientVersion = creditClientNode["version"].AsInt;
                isCreditCreateFlag = true;
            }
            else
            {
                quizClientNode = SimpleJSON.JSONNode.Parse(www.text);

                yield return new WaitForSeconds(2f);
                quizClientVersion = quizClientNode["version"].AsInt;
                isQuizCreateFlag = true;
            }
        }
    }

    void QuizWrite()
    {

        // Copies server content into the existing client node field by field, then overwrites the
        // local file at quizPath with the whole node.
        quizClientNode["version"] = quizServerNode["version"];

        int l = quizServerNode["language"].Count;
        string[] str = new string[l];
        for (int i = 0; i < l; i ++)
        {
            quizClientNode["language"][i] = str[i] = (string)quizServerNode["language"][i];
        }

        // The question count of the first language is used for every language, e.g. two languages
        // of 10 questions copy 20 entries.
        int num = quizServerNode[str[0]].Count;

        for (int i = 0; i < l; i ++)
        {
            for (int j = 0; j < num; j ++)
            {
                quizClientNode[str[i]][j]["question"] = quizServerNode[str[i]][j]["question"];

                // Each question entry holds question, description, scene and its answers, so the
                // count minus three is the number of answers.
                for (int k = 0; k < quizServerNode[str[0]][j].Count - 3; k++)
                {
                    quizClientNode[str[i]][j]["answer" + (k + 1)] = quizServerNode[str[i]][j]["answer" + (k + 1)];
                }

                quizClientNode[str[i]][j]["description"] = quizServerNode[str[i]][j]["description"];
                quizClientNode[str[i]][j]["scene"].AsInt = quizServerNode[str[i]][j]["scene"].AsInt;
            }
        }

        System.IO.File.WriteAllText(quizPath, quizClientNode.ToString(), System.Text.Encoding.UTF8);
    }

    void CreditWrite()
    {

        creditClientNode["version"] = creditServerNode["version"];
        
        // Copies every entry after "version", which sits at position 0.
        int num = creditServerNode.Count - 1;
        
        for (int i = 1; i <= num; i++)
        {
            creditClientNode[i]["title"] = creditServerNode[i]["title"];
            // Only entries titled "text" or "name" get their text copied; other entries keep only
            // the new title.
            if (creditClientNode[i]["title"] == "text")
            {
                creditClientNode[i]["text"] = creditServerNode[i]["text"];
            }
            else if (creditClientNode[i]["title"] == "name")
            {
                creditClientNode[i]["text"] = creditServerNode[i]["text"];
            }
        }

        System.IO.File.WriteAllText(creditPath, creditClientNode.ToString(), System.Text.Encoding.UTF8);
    }

    IEnumerator FileCreate(string fileName, string path)
    {
        // The bundled resource is named like the file minus ".json". It is written out as the
        // first local copy, then read back like an existing file.
        TextAsset asset = Resources.Load(fileName.Replace(".json", string.Empty), typeof(TextAsset)) as TextAsset;
        byte[] data = asset.bytes;
        
        System.IO.File.WriteAllBytes(path, data);

        // Waits one frame before reading the written file back.
        yield return 0;

        WWW www = new WWW("file:///" + path);
        yield return www;
        
        if(www.error == null)
        {
            if(path == creditPath)
            {
                creditClientNode = SimpleJSON.JSONNode.Parse(www.text);
                creditClientVersion = creditClientNode["version"].AsInt;
                isCreditCreateFlag = true;
            }
            else
            {
                quizClientNode = SimpleJSON.JSONNode.Parse(www.text);
                quizClientVersion = quizClientNode["version"].AsInt;
                isQuizCreateFlag = true;
            }
        }    
        else
            StartCoroutine(GetClientVersion(path));
    }

    void OnHttpRequest(int id, WWW www)
    {
        // Errors are only logged, so the matching isCheck flag stays false and the scene advances
        // only through the Start timeout or another Finish call.
        if (www.error != null)
        {
            Debug.Log("[Error : " + www.error + " ]");
        }
        else
        {
            SimpleJSON.JSONNode node = SimpleJSON.JSONNode.Parse(www.text);

            if (id == 1)
            {
                quizServerNode = node;
                quizServerVersion = quizServerNode["version"].AsInt;

                // When the local copy is equal or newer nothing is written, but the flag is still
                // set.
                if (quizServerVersion > quizClientVersion)
                    QuizWrite();
                
                GlobalValue.instance.isCheckQuiz = true;
            }
            else if (id == 2)
            {
                creditServerNode = node;
                creditServerVersion = creditServerNode["version"].AsInt;
                
                if (creditServerVersion > creditClientVersion)
                {
                    CreditWrite();
                }
                
                GlobalValue.instance.isCheckCredit = true;
            }
        }
    }
}

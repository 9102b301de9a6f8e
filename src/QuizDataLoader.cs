/*
 * Loads quiz questions into questionList. TryConnect starts Connect once; Connect reads the local
 * JSON from Initialize, a downloaded file or the bundled resource, then waits two seconds. In
 * check mode or offline it parses that copy directly. Online it GETs the server copy through
 * WWWHelper: on error the local copy is parsed, otherwise VersionCheck parses the server copy and
 * saves it locally when its version is newer. Each Parsing call appends to the list and hands
 * control to QuizManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;

public class QuizDataLoader : MonoBehaviour
{
	private JSONNode serverNode;
    private JSONNode clientNode;

    public int QuestionLength;
    public int LanguageLength;
    public string[] Language;

    private TextAsset asset;

    public List<Question> questionList;

    /// <summary>
    /// Set true by Parsing once questions are loaded; LoadingControl reads it.
    /// </summary>
    public bool isLoading;
	public bool isConnectError;
	public GameObject kimBoardCloseBtn;

    private static QuizDataLoader _instance;

    public string languageCode = "en";
	
	private WWWHelper helper;
	
	private bool isOnlyOnceCheck;
	
	/// <summary>
	/// Stays null when the bundled resource was read, which Write uses to pick where to save.
	/// </summary>
	private string path;
	private string fileName;

    public static QuizDataLoader instance
    {
        get
        {
            return _instance; 
        }
    }

    private void Awake()
    {
        _instance = this;
        questionList = new List<Question>();
    }


    private void Start()
    {
        SetLanguageCode();
		helper = WWWHelper.instance;
    }
	
	public void TryConnect()
	{
		// Keeps a second call from starting another load.
		if (isOnlyOnceCheck)
		{
			return;
		}
		
		isOnlyOnceCheck = true;
		StartCoroutine(Connect ());
	}
	
	private IEnumerator Connect()
	{
		if ( GlobalValue.instance.isCheckQuiz )
		{
			clientNode = Initialize.instance.quizClientOpenNode;
		}
		else
		{
			fileName = "com_dorlefen_" + GlobalValue.instance.project_Identifier + "_question.json";

            if (System.IO.File.Exists(GlobalMethod.instance.ReturnAndroidFileDirPath() + fileName))
			{
				path = "file:///" + GlobalMethod.instance.ReturnAndroidFileDirPath()   + fileName;
				
				WWW www = new WWW(path);
				yield return www;
				
				clientNode = JSONNode.Parse ( www.text );
			}
			else if (System.IO.File.Exists(GlobalMethod.instance.ReturnAndroidFileDirPath2() + fileName))
			{
				path = "file:///" + GlobalMethod.instance.ReturnAndroidFileDirPath2()   + fileName;
				
				WWW www = new WWW(path);
				yield return www;
					
				clientNode = JSONNode.Parse ( www.text );
			}
			else
			{
				TextAsset textfile = Resources.Load( fileName.Replace(".json", "") , typeof(TextAsset) ) as TextAsset;
           		byte[] data = textfile.bytes;
            	clientNode = JSONNode.Parse( textfile.text );
				
				yield return 0;
			}
		}

		yield return new WaitForSeconds (2.0f);
		
		if ( GlobalValue.instance.isCheckQuiz )
		{
			Parsing ( clientNode );
		}
		else
		{
			// Offline, the session is ended on WWWHelper and the local copy is used.
			if ( ! GlobalMethod.instance.InternetStatus() )
			{
				WWWHelper.instance.SessionDisconnect();
				Parsing(clientNode);
			}
			else
			{
				// The handler is subscribed before the request so it receives the result; id 0 is
				// passed but the handler does not check it.
				helper.OnHttpRequest += OnHttpRequest;
            	helper.get( 0, GlobalMethod.instance.ReturnQuizURL() );
			}
		}
	}
	
	private void OnHttpRequest(int id, WWW www)
    {
        if (www.error != null)
        {
            Debug.Log("[Error] " + www.error + " || www : " + www.url);
            Parsing(clientNode);
        }
        else
        {
            serverNode = JSONNode.Parse(www.text);
            VersionCheck();
        }
    }

    private void Parsing(JSONNode node)
    {
        // The "language" array lists codes that are also the keys of each language's question
        // array.
        LanguageLength = node["language"].Count;
        Language = new string[LanguageLength];



        for (int i = 0; i < LanguageLength; i++)
        {
			Language[i] = (string)node["language"][i];
        }

        // The question count and each question's field count come from the first language, so
        // every language must have the same shape.
        QuestionLength = node[Language[0]].Count;

        for (int i = 0; i < LanguageLength ; i++)
        {
            for (int j = 0; j < QuestionLength; j++)
            {
                Question q;
				q = new Question();
                q.question = (string)node[Language[i]][j]["question"];
                q.answer = new string[node[Language[0]][j].Count - 1];
                // A question's fields are question, description, scene and the answers, so
                // answerLen is the field count minus 3; 7 fields give 4 answers.
                q.answerLen = node[Language[0]][j].Count - 3;

                for (int k = 0; k < node[Language[0]][j].Count - 1; k++)
                {
					q.answer[k] = (string)node[Language[i]][j]["answer" + (k + 1)];
                }

                q.description = (string)node[Language[i]][j]["description"];

                q.scene = node[Language[i]][j]["scene"].AsInt;

                // Entries go in language-major order: language i, question j lands at i *
                // QuestionLength + j.
                questionList.Add(q);
            }
        }

        isLoading = true;

		// Scene number "-2" opens the quiz board at once with the start-scene flag; otherwise
		// WWWHelper's update is stopped and QuizManager is initialised.
		if(GlobalMethod.instance.ReturnSceneNumber () == "-2")
		{
			QuizManager.instance.isActiveStartScene = true;
			QuizManager.instance.OnOpenQuizBoard ();
		}
		else
		{
			WWWHelper.instance.StopUpdate();
			QuizManager.instance.initSetting ();
		}
    }

    /// <summary>
    /// Returns the index of languageCode in Language; if the code repeats, the last match wins, and
    /// it returns -1 when the code is absent or nothing has been parsed yet.
    /// </summary>
    public int ReturnLauguageOrder()
    {
        int result = -1;

        for (int i = 0; i < LanguageLength; i++)
        {
            if (Language[i] == languageCode)
            {
                result = i;
            }
        }

        return result;
    }

    public void VersionCheck()
    {
        // Only a strictly newer server version is saved; an equal or older one keeps the local
        // data.
        if (serverNode["version"].AsInt > clientNode["version"].AsInt)
        {
            Write();
        }
        else
        {
            Parsing(clientNode);
        }
    }

    /// <summary>
    /// Parses the server data, then copies it into the local node using the language list and
    /// counts that parse set, and saves it to the file it was read from (the first root when the
    /// bundled resource was read).
    /// </summary>
    public void Write()
    {
        Parsing(serverNode);
        // Copying the version makes the saved file compare equal to the server next time.
        clientNode["version"] = serverNode["version"];

        for (int i = 0; i < LanguageLength; i++)
        {
            clientNode["language"][i] = Language[i];
        }

        for (int i = 0; i < LanguageLength; i++)
        {
            for (int j = 0; j < QuestionLength; j++)
            {
                clientNode[Language[i]][j]["question"] = serverNode[Language[i]][j]["question"];

                // Each question copies as many answers as the first language's field count minus
                // 3, matching answerLen.
                for (int k = 0; k < serverNode[Language[0]][j].Count - 3; k++)
                {
                    clientNode[Language[i]][j]["answer" + (k + 1)] = serverNode[Language[i]][j]["answer" + (k + 1)];
                }

                clientNode[Language[i]][j]["description"] = serverNode[Language[i]][j]["description"];
                clientNode[Language[i]][j]["scene"].AsInt = serverNode[Language[i]][j]["scene"].AsInt;
            }
        }

        System.IO.File.WriteAllText (path == null ? GlobalMethod.instance.ReturnAndroidFileDirPath() + fileName : path.Substring("file:///".Length), clientNode.ToString (), System.Text.Encoding.UTF8);
    }

    /// <summary>
    /// Maps the stored display language, English by default, to a code: three names give kr, jp and
    /// cn, and anything else gives en.
    /// </summary>
    public void SetLanguageCode()
    {
        if ( PlayerPrefs.GetString ( "Language" , "English" ) == "한국어")
        {
            languageCode = "kr";
        }
        else if ( PlayerPrefs.GetString ( "Language" , "English" ) == "日本語" )
        {
            languageCode = "jp";
        }
        else if ( PlayerPrefs.GetString ( "Language" , "English" ) == "中文" )
        {
            languageCode = "cn";
        }
        else
        {
            languageCode = "en";
        }
    }
}

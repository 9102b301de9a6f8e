/*
 * Shows a notice popup only when notidata.txt exists in persistent data, and reads its first line
 * as a URL. Opening posts app and device details to that URL. On success the file is deleted, so
 * the notice is not found again, and the URL is opened with the returned id as sid. On error the
 * popup just closes and the file stays.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class NotiControl : MonoBehaviour
{
	public GameObject go;
	public GameObject loading;
	
	private FileInfo file;
	private string url;
	
	private void Awake()
	{
		if (go == null)
		{
			go = this.gameObject;	
		}
		
		SearchNotiData();
	}
	
	private void SearchNotiData()
	{
		if (File.Exists(Application.persistentDataPath + "/notidata.txt"))
		{
			string path = Application.persistentDataPath + "/notidata.txt";
			// Only the first line is read; an empty file gives a null URL.
			FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read);
			StreamReader sr = new StreamReader(fs);
		
			string line; 
			line = sr.ReadLine();
			url = line;
			print("URL is  : " + line);
			
			sr.Close();
			fs.Close();
			
			file = new FileInfo(path);
		}
		else
		{
			go.SetActive(false);
		}
	}
	
	public void openBoard()
	{
		loading.SetActive(true);
		StartCoroutine("Open");
	}
	
	private IEnumerator Open()
	{
		yield return new WaitForEndOfFrame();
		print("url : " + url);
		WWWForm form = new WWWForm();
		form.AddField("appID", GlobalValue.instance.project_Identifier);
		// The scene number is the loaded level index minus one, the same numbering
		// QuickMenuControl uses.
		form.AddField("sceneNumber", Application.loadedLevel-1);
		form.AddField("pushID", PlayerPrefs.GetString ("pushID", "0"));
		form.AddField("phoneNumber", PlayerPrefs.GetString ("num", "0"));
		form.AddField ("language", PlayerPrefs.GetString("Language"));
		form.AddField (
			"redirectUrl",url
		);
	 	print(form.data);
        WWW w = new WWW (url, form);
        yield return w;
		string line = w.text;
		string result = ReturnId(line);
        if (w.error != null) {
            loading.SetActive(false);
			closePopup();
        } else {
			file.Delete ();
			Debug.Log("Connect URL!");
			closePopup();
			loading.SetActive(false);
			Application.OpenURL(url +"?sid="+result);
		}
	}
	
	public void closePopup()
	{
		this.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Collects the characters after a colon up to the closing brace, skipping quotes and spaces;
	/// {"id": "42"} gives 42.
	/// </summary>
	private string ReturnId(string line)
	{
		string result = string.Empty;
		
		for (int i = 0; i < line.Length; i++)
        {
            if (line.Substring(i, 1) == ":")
            {
                for (int j = i + 1; j < line.Length; j++)
                {
                    if (line.Substring(j, 1) == "\"" || line.Substring(j, 1) == " ")
                    {
                        continue;
                    }
                    else if (line.Substring(j, 1) == "}")
                    {
                        break;
                    }
                    result += line.Substring(j, 1);
                }

				print(result);
            }
        }
		return result;
	}
}

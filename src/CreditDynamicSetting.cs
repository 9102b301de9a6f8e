/*
 * Builds the credits list from a JSON array. Start loads it from Initialize's node, a downloaded
 * file or the bundled resource, then Setting handles one entry per frame. Each entry's "title"
 * picks the next unused object from the matching pool and appends it to mList. It also points the
 * object's CreditPadding at an earlier list item, so CreditPadding stacks the objects one under
 * another. Per-kind counters index the pools and count indexes node, so entries must be handled in
 * order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using SimpleJSON;

public class CreditDynamicSetting : MonoBehaviour
{
	public GameObject[] logo;
	public GameObject[] line;
	public GameObject[] text;
	public GameObject[] name;
	public GameObject[] mail;
	public GameObject right;

	public List<GameObject> mList;

	private JSONNode node;
	private TextAsset textfile;
	
	public TweenPosition tp;
	
	private int nodeCount;
	
	private int logoCount;
	private int lineCount;
	private int mailCount;
	private int textCount;
	private int nameCount;
	
	private string fileName = string.Empty;
	private string path = string.Empty;
	
	private int count;
	
	private static Dictionary<string, int> jf;

	/// <summary>
	/// Source order: Initialize's node when isCheckCredit is set, else the file in the first
	/// directory, then the second, then the Resources asset of the same name without .json.
	/// </summary>
	private IEnumerator Start()
	{
		if ( GlobalValue.instance.isCheckCredit )
		{
			node = Initialize.instance.creditClientOpenNode;
		}
		else
		{
			fileName = "com_dorlefen_" + GlobalValue.instance.project_Identifier + "_credit.json";

            if (File.Exists(GlobalMethod.instance.ReturnAndroidFileDirPath()   + fileName))
			{
				path = "file:///" + GlobalMethod.instance.ReturnAndroidFileDirPath()   + fileName;
				WWW www = new WWW(path);
				yield return www;
				node = JSONNode.Parse ( www.text );
			}
			else if (File.Exists(GlobalMethod.instance.ReturnAndroidFileDirPath2()   + fileName))
			{
				path = "file:///" + GlobalMethod.instance.ReturnAndroidFileDirPath2()   + fileName;
				WWW www = new WWW(path);
				yield return www;
				node = JSONNode.Parse ( www.text );
			}
			else
			{
				TextAsset asset = Resources.Load( fileName.Replace(".json", "") , typeof(TextAsset) ) as TextAsset;
            	byte[] data = asset.bytes;
            	node = JSONNode.Parse( asset.text );
				
				yield return 0;
			}
		}
		
		// The tween is enabled only once the data is loaded, and Setting then starts at entry 0.
		nodeCount = node.Count;
		mList = new List<GameObject>();
		
		tp.enabled = true;
		
		StartCoroutine(Setting());
	}
	
	/// <summary>
	/// Handles entry count, waits for the end of the frame and restarts itself while entries
	/// remain; with 5 entries it handles indexes 0 to 4.
	/// </summary>
	private IEnumerator Setting()
	{
		SettingNode((string)node[count]["title"]);
		yield return new WaitForEndOfFrame();
		if (count < nodeCount)
		{
			StartCoroutine(Setting());	
		}
	}
	
	private void SettingNode(string s)
	{
		switch (s)
		{
		case "logo":
			// The first logo is added with no predecessor link and is not activated here, so it
			// heads the chain.
			if (logoCount == 0)
			{
				mList.Add(logo[logoCount]);
			}
			else
			{
				mList.Add(logo[logoCount]);
				// The "version" entry adds nothing to mList, so mList[count - 2] is the item just before.
				logo[logoCount].GetComponent<CreditPadding>().go = mList[count - 2];
				logo[logoCount].SetActive(true);
			}
			
			
			logoCount ++;
			break;
			
			case "line":
			mList.Add(line[lineCount]);
			line[lineCount].GetComponent<CreditPadding>().go = mList[count - 2];
			line[lineCount].SetActive(true);

			lineCount ++;
			break;
			
			case "mail":
			mList.Add(mail[mailCount]);
			mail[mailCount].GetComponent<CreditPadding>().go = mList[count - 2];
			mail[mailCount].SetActive(true);

			mailCount ++;
			break;
			
			case "name":
			mList.Add(name[nameCount]);
			name[nameCount].GetComponent<CreditPadding>().go = mList[count - 2];
			
			// A name that follows another name gets a gap of 26; after any other kind it gets 93.
			if(mList[count-2].name.Contains("name"))
			{
				name[nameCount].GetComponent<CreditPadding>().padding = 26;
			}
			else
			{
				name[nameCount].GetComponent<CreditPadding>().padding = 93;
			}
			// Names are set through a localization key, while text entries set the label text
			// directly.
			name[nameCount].GetComponent<UILocalize>().key = (string)node[count]["text"];
			name[nameCount].SetActive(true);
			
			nameCount ++;
			break;
			
			case "text":
			mList.Add(text[textCount]);
			text[textCount].GetComponent<CreditPadding>().go = mList[count - 2];
			text[textCount].GetComponent<UILabel>().text = (string)node[count]["text"];
			text[textCount].SetActive(true);
			
			textCount ++;
			break;
			
			// right is a single object rather than a pool, so no counter advances.
			case "right":
			mList.Add ( right );
			right.GetComponent<CreditPadding>().go = mList[count - 2];
			right.SetActive(true);
			break;
		}
		
		// count advances for every entry, including titles that match no case, so it stays aligned
		// with node indexes.
		count ++;
	}
}

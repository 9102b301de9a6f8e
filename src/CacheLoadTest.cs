/*
 * Turns ten text resources into asset bundles by decoding each from Base64 and decrypting it with
 * RC2 in CBC mode, then loads each bundle from memory in its own coroutine. The last bundle to
 * finish starts loading the home scene, and every bundle coroutine waits for that scene before
 * unloading its bundle. A separate path downloads numbered bundles one after another through the
 * cache and loads the same scene after the last one.
 */
using UnityEngine;
using System.Collections;
using AdFresca;

public class CacheLoadTest : MonoBehaviour {

	private int version = 0;
	private int count = 0;
	/// <summary>
	/// Incremented once per finished bundle, so the scene load starts exactly once.
	/// </summary>
	private int loadedCount = 0;

	public TextAsset[] bundle;

	private string url = "https://files.example/data/test/scene";
	AdFresca.Plugin plugin = Plugin.Instance;

	private string gainedKey = "YOUR_RC2_KEY_HEX";
	private string gainedIV = "YOUR_RC2_IV_HEX";

	static string GCM_PROJECT_ID = "YOUR_GCM_PROJECT_ID"; // 적용 fcm설정 파일상의 Project Number
	static string API_KEY = "YOUR_API_KEY"; // 적용 fcm설정 파일상의 API_KEY

	// Use this for initialization
	void Start () {
		byteLoad();
	}

	void byteLoad() {
		// The array length must match the loop count, because AssetBundleLoad compares loadedCount
		// with bundle.Length.
		bundle = new TextAsset[10];

		for(int i=0;i<10;i++)
		{
			bundle[i] = Resources.Load("scene" + i) as TextAsset;

			byte[] e_data = System.Convert.FromBase64String(bundle[i].text);

			byte[] keyByte = StringToByteArray(gainedKey);
			byte[] ivByte = StringToByteArray(gainedIV);
			System.Security.Cryptography.RC2 provider = new System.Security.Cryptography.RC2CryptoServiceProvider();
			provider.Mode = System.Security.Cryptography.CipherMode.CBC;
			System.Security.Cryptography.ICryptoTransform decrypter = provider.CreateDecryptor(keyByte, ivByte);

			byte[] decriptedData = decrypter.TransformFinalBlock(e_data, 0, e_data.Length);

			StartCoroutine(AssetBundleLoad(decriptedData));
		}

	}

	IEnumerator Load()
	{
		AsyncOperation load = Application.LoadLevelAsync("MoonPhase_Home");
		yield return load;
	}

	/// <summary>
	/// Reads two hex characters per byte, so "0aFF" gives {0x0A, 0xFF}; an odd-length string makes
	/// the last Substring throw.
	/// </summary>
	public static byte[] StringToByteArray(string hex)
	{
		int length = hex.Length;
		byte[] returnBytes = new byte[length / 2];
		for (int i = 0; i < length; i += 2)
		{
			returnBytes[i / 2] = System.Convert.ToByte(hex.Substring(i, 2), 16);
		}
		return returnBytes;
	}

	IEnumerator AssetBundleLoad(byte[] data)
	{
		AssetBundleCreateRequest bundlerequest = AssetBundle.CreateFromMemory(data);
		yield return bundlerequest;

		// The last bundle to load requests the scene, once; this object is kept through the scene
		// change so that each bundle is unloaded only after the scene is loaded.
		if(++loadedCount == bundle.Length)
		{
			DontDestroyOnLoad(gameObject);
			AsyncOperation async = Application.LoadLevelAsync("MoonPhase_Home");
		}
		while(Application.loadedLevelName != "MoonPhase_Home")
			yield return null;
		// Passing false keeps objects already loaded from the bundle alive.
		bundlerequest.assetBundle.Unload(false);
	}
	
	IEnumerator LoadBundle() {

		StartCoroutine (Download ());

		yield return 0;
	}

	IEnumerator Download() {

		WWW www = WWW.LoadFromCacheOrDownload(url + count + ".unity3d", version);

		
		while (!www.isDone) {
			print (www.progress);
			yield return null;
		}

		// The check runs after each download, so counts 0 through 10 fetch eleven files before the
		// scene load.
		if (count >= 10) {
			AsyncOperation async = Application.LoadLevelAsync("MoonPhase_Home");
		} else {

			count ++;
			StartCoroutine(Download());
		}
	}
}

/*
 * Plays background music on this object's AudioSource. Muting swaps in and plays muteClip instead
 * of stopping playback, so the source keeps playing on both paths.
 */
using UnityEngine;
using UnityEngine.Audio;

public class BGMControl : MonoBehaviour {

	public AudioClip muteClip;
	public AudioClip bgmClip;

	private AudioSource audiosource;

	private static BGMControl _instance;
	public static BGMControl instance
	{
		get{return _instance;}
		set{_instance = value;}
	}


	void Awake()
	{
		_instance = this;
	}

	// Use this for initialization
	void Start () {

		audiosource = GetComponent<AudioSource> ();

		// A stored "sound" value of 1 starts muted. A missing key reads as 0, so the music plays.
		if (PlayerPrefs.GetInt ("sound") == 1) 
		{
			audiosource.clip = muteClip;
			audiosource.Play ();
		} 
		else 
		{
			audiosource.clip = bgmClip;
			audiosource.Play ();
		}
			
	}

	public void BGMStop()
	{
		audiosource.clip = muteClip;
		audiosource.Play ();
	}

	public void BGMStart()
	{
		audiosource.clip = bgmClip;
		audiosource.Play ();
	}
}

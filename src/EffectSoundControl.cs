/*
 * Mutes or unmutes every EffectSoundPlayer under this object together, reached through the static
 * instance set in Awake.
 */
using UnityEngine;
using UnityEngine.Audio;

public class EffectSoundControl : MonoBehaviour {

	private static EffectSoundControl _instance;
	public static EffectSoundControl instance
	{
		get{return _instance;}
		set{_instance = value;}
	}

	EffectSoundPlayer[] control;

	void Awake()
	{
		_instance = this;
	}

	// Use this for initialization
	void Start () {

		// Children are collected once here, so Mute and Play reach only players present at Start
		// and need Start to have run.
		control = gameObject.GetComponentsInChildren<EffectSoundPlayer> ();

		if (PlayerPrefs.GetInt ("effect") == 1) 
		{
			for (int i = 0; i < control.Length; i++) 
			{
				control[i].Mute();
			}
		}
	}
	
	public void Mute()
	{
		for (int i = 0; i < control.Length; i++) 
		{
			control[i].Mute();
		}
	}

	public void Play()
	{
		for (int i = 0; i < control.Length; i++) 
		{
			control[i].Play();
		}
	}
}

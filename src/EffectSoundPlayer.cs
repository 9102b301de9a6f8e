/*
 * Mutes or restores a sibling UIPlaySound by setting its volume to 0 or 1.
 */
using UnityEngine;
using UnityEngine.Audio;

public class EffectSoundPlayer : MonoBehaviour {

	UIPlaySound audiosource;

	void Awake () {
		audiosource = GetComponent<UIPlaySound> ();
	}

	public void Mute()
	{
		audiosource.volume = 0f;
	}

	public void Play()
	{
		audiosource.volume = 1f;
	}
}

/*
 * Toggles sound effects: PlayerPrefs "effect" 1 means muted, and an unset key reads as 0, so
 * effects start on. btnon is shown while muted and btnoff while on. A click without an
 * EffectSoundControl changes nothing.
 */
using UnityEngine;

public class SettingEffectSound : MonoBehaviour
{
	public UISprite btnon;
	public UISprite btnoff;
	
	private void Start()
	{
		if ( PlayerPrefs.GetInt ( "effect" ) == 1 )
		{
			off ();
		}
		else
		{
			on ();
		}
	}
	
	private void off()
	{
		btnon.alpha = 1;
		btnoff.alpha = 0;
	}
	
	private void on()
	{
		btnon.alpha = 0;
		btnoff.alpha = 1;
	}
	
	public void ButtonOnClick()
	{
		if (EffectSoundControl.instance == null)
		{
			print("EffectSoundControl is null");
			return;
		}
		
		
		if ( PlayerPrefs.GetInt ( "effect" ) == 1 )
		{
			//Sound is off
			//Sound to on
			on ();
			EffectSoundControl.instance.Play ();
			PlayerPrefs.SetInt ( "effect" , 0 );
		}
		else
		{
			off ();
			EffectSoundControl.instance.Mute ();
			PlayerPrefs.SetInt ( "effect" , 1 );
		}
	}
}

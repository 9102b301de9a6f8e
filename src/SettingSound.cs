/*
 * Toggles background music: PlayerPrefs "sound" 1 means stopped, and an unset key reads as 0, so
 * music starts on. btnon is shown while stopped. A click does nothing without a BGMControl;
 * otherwise it starts or stops the music and flips the flag.
 */
using UnityEngine;

public class SettingSound : MonoBehaviour
{
	public UISprite btnon;
	public UISprite btnoff;
	
	private void Start()
	{
		if ( PlayerPrefs.GetInt ( "sound" ) == 1 )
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
		if (BGMControl.instance == null)
		{
			print("BGMControl is null");
			return;
		}
		
		
		if ( PlayerPrefs.GetInt ( "sound" ) == 1 )
		{
			//Sound is off
			//Sound to on
			on ();
			BGMControl.instance.BGMStart ();
			PlayerPrefs.SetInt ( "sound" , 0 );
		}
		else
		{
			off ();
			BGMControl.instance.BGMStop ();
			PlayerPrefs.SetInt ( "sound" , 1 );
		}
	}
}

/*
 * Toggles the "tutorial" PlayerPrefs flag between 1 and 0; 1 shows btnon, and an unset key reads
 * as 0, which shows btnoff. Only the flag and the sprites change here.
 */
using UnityEngine;

public class SettingTutorial : MonoBehaviour
{
	public UISprite btnon;
	public UISprite btnoff;
	
	private void Start()
	{
		if ( PlayerPrefs.GetInt ( "tutorial" ) == 1 )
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
		if ( PlayerPrefs.GetInt ( "tutorial" ) == 1 )
		{
			on ();
			PlayerPrefs.SetInt ( "tutorial" , 0 );
		}
		else
		{
			off ();
			PlayerPrefs.SetInt ( "tutorial" , 1 );
		}
	}
}

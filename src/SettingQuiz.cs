/*
 * Toggles the "quiz" PlayerPrefs flag between 1 and 0; 1 shows btnoff, and an unset key reads as
 * 0, which shows btnon. No other component is called.
 */
using UnityEngine;

public class SettingQuiz : MonoBehaviour
{
	public UISprite btnon;
	public UISprite btnoff;
	
	private void Start()
	{
		if ( PlayerPrefs.GetInt ( "quiz" ) == 1 )
		{
			on ();
		}
		else
		{
			off ();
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
		
		if ( PlayerPrefs.GetInt ( "quiz" ) == 1 )
		{
			off ();
			PlayerPrefs.SetInt ( "quiz" , 0 );
		}
		else
		{
			on ();
			PlayerPrefs.SetInt ( "quiz" , 1 );
		}
	}
}

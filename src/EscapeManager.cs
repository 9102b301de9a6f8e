/*
 * Routes the Escape key to the current scene's popup controls, choosing the scene kind from
 * substrings of the loaded scene name. Awake fetches only that kind's controller, and credit
 * scenes fetch none. Update must classify names the same way, because it uses whichever controller
 * Awake stored.
 */
using System;
using UnityEngine;

public class EscapeManager : MonoBehaviour {

	public bool isOpenPopup;

	MainSceneControl   mainControl;
	FinalBoardMethod   finalControl;
	SceneControl 	   sceneControl;

	private static EscapeManager _instance;
	public static EscapeManager instance
	{
		get{return _instance;}
		set{_instance = value;}
	}

	void Awake()
	{
		_instance = this;

		if (Application.loadedLevelName.Contains ("main") || Application.loadedLevelName.Contains ("Main")) 
		{
			mainControl = GetComponent<MainSceneControl> ();
		} 
		else if (Application.loadedLevelName.Contains ("quiz") || Application.loadedLevelName.Contains ("Quiz") || Application.loadedLevelName.Contains ("KimWordTemp")) 
		{
			finalControl = GetComponent<FinalBoardMethod> ();
		} 
		else if (Application.loadedLevelName.Contains ("credit") || Application.loadedLevelName.Contains ("Credit"))
		{
		} 
		else 
		{
			sceneControl = GetComponent<SceneControl> ();
		}
	}

	void Update()
	{
		if (Input.GetKeyDown (KeyCode.Escape)) 
		{
			
			if (Application.loadedLevelName.Contains ("main") || Application.loadedLevelName.Contains ("Main")) 
			{
				// isOpenPopup alone does not pick the popup. A panel alpha of exactly 1 decides
				// which one is showing, with the exit panel checked first; otherwise the exit
				// popup opens.
				if (isOpenPopup && mainControl.exitPanel.alpha == 1f) 
				{
					mainControl.CloseExitPopoup ();
				} 
				else if (isOpenPopup && mainControl.popup.alpha == 1f)
				{
					mainControl.CloseOptionPopoup();
				}
				else 
				{
					mainControl.OpenExitPopup();
				}
			}

			else if (Application.loadedLevelName.Contains ("credit") || Application.loadedLevelName.Contains ("Credit"))
			{
				// Credit scenes have no popup, so Escape goes straight back to the "main" scene.
				GlobalMethod.instance.MoveScene("main");
			} 
			else if (Application.loadedLevelName.Contains ("quiz") || Application.loadedLevelName.Contains ("Quiz") || Application.loadedLevelName.Contains ("KimWordTemp")) 
			{
				// When no panel is at full alpha, Escape opens it rather than leaving the scene.
				if (isOpenPopup && finalControl.panel.alpha == 1.0f) 
				{
					finalControl.ClosePanel();
				} 
				else 
				{
					finalControl.OpenPanel();
				} 
			} 
			else
			{
				// Any other scene uses SceneControl: close the panel, else close the menu panel,
				// else open the panel.
				if (isOpenPopup && sceneControl.panel.alpha == 1f) 
				{
					sceneControl.ClosePanel ();
				} 
				else if (isOpenPopup && sceneControl.menuPanel.alpha == 1f)
				{
					sceneControl.CloseMenuPanel();
				}
				else 
				{
					sceneControl.OpenPanel();
				}
			}
		}
	}
}

/*
 * Shows and hides two panels through alpha, sets EscapeManager's popup flag to match, and moves to
 * the main scene through GlobalMethod.
 */
using UnityEngine;

public class SceneControl : MonoBehaviour
{
	public UIPanel panel;
	public UIPanel menuPanel;
	
	public void OpenPanel()
	{
		EscapeManager.instance.isOpenPopup = true;
		panel.alpha = 1;
	}
	
	public void ClosePanel()
	{
		EscapeManager.instance.isOpenPopup = false;
		panel.alpha = 0;
	}
	
	public void OpenMenuPanel()
	{
		EscapeManager.instance.isOpenPopup = true;
		menuPanel.alpha = 1;
	}
	
	public void CloseMenuPanel()
	{
		EscapeManager.instance.isOpenPopup = false;
		menuPanel.alpha = 0;
	}
	
	public void MoveHome()
	{
		GlobalMethod.instance.MoveScene ( "main" );
	}
}

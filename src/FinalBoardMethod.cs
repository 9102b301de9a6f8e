/*
 * Handles the final board's buttons. It goes home, to the credits or back a scene through
 * GlobalMethod, opens the URL from ReturnAndroidMarketURL, shows a stream.publish dialog through
 * FacebookAndroid, and shows or hides a panel. Opening and closing the panel also set
 * EscapeManager's popup flag, so the two calls must stay paired.
 */
using UnityEngine;
using System.Collections.Generic;

public class FinalBoardMethod : MonoBehaviour
{
    private static FinalBoardMethod _instance;

    public static FinalBoardMethod instance
    {
        get
        {
            return _instance;
        }
        set
        {
            _instance = value;
        }
    }

	
	private string strMessage = string.Empty;
	private string projectName = string.Empty;
	
	public UIPanel panel;
	
	private string urlPath;
	
	
	private void Awake ()
	{
		// Only the first instance becomes the shared one; later instances still run their own
		// setup.
		if (_instance == null)
		{
			_instance = this;	
		}
		
		projectName = GlobalValue.instance.project_Identifier;
		
		FacebookAndroid.init(true);
	}

    public void GoHome()
    {
		
		GlobalMethod.instance.MoveScene ( "Main" );
    }

    public void GoReview()
    {
		Application.OpenURL(GlobalMethod.instance.ReturnAndroidMarketURL());
    }

    public void GoFacebook()
    {
		Dictionary<string, string> args = new Dictionary<string, string> ();
		args.Add ( "link", "https://www.facebook.com/dorlefen?fref=ts" );
		// Name and caption both carry the project identifier.
		args.Add ( "name", projectName );
		args.Add ( "picture", "" );
		args.Add ( "caption", projectName );
		args.Add ( "private", "ALL_FRIENDS" );
		FacebookAndroid.showDialog ( "stream.publish", args );
    }

    public void GoCredit()
    {
		GlobalMethod.instance.MoveScene ( "Credit" );
    }
	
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
	
	public void MovePrev()
	{
		GlobalMethod.instance.MovePrevScene ();
	}
}

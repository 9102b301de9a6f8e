using UnityEngine;

/**
 * 메인 화면을 제어하는 컨트롤러
 */
public class MainSceneControl : MonoBehaviour {

    public UIPanel popup;
    public UIPanel exitPanel;

    //설정창 Open
    public void OpenOptionPopup()
    {
        // Each popup sets this shared flag. Closing either one clears it, even if the other popup
        // is still open.
        EscapeManager.instance.isOpenPopup = true;
		popup.alpha = 1;
    }

    //설정창 Close
    public void CloseOptionPopoup()
    {
        EscapeManager.instance.isOpenPopup = false;
        // The popup is hidden by alpha only, and its object stays active.
        popup.alpha = 0;
    }

    //종료창  Open
    public void OpenExitPopup()
	{
		EscapeManager.instance.isOpenPopup = true;
		exitPanel.alpha = 1;
	}

    //종료창 close
    public void CloseExitPopoup()
	{
		EscapeManager.instance.isOpenPopup = false;
		exitPanel.alpha = 0;
	}

    //종료
	public void Exit()
	{
		Application.Quit();
	}

    //시작화면으로 이동
	public void StartScene()
	{
		GlobalMethod.instance.MoveNextScene();
	}

    //크레딧으로 이동
	public void MoveCredit()
	{
		GlobalMethod.instance.MoveScene("credit");
	}

}

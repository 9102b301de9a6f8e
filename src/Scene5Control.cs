/*
 * Runs the scene's pause state, date-jump panel, moon camera zoom and a six-step tutorial, and
 * makes itself reachable through the static instance once Start runs. PlayPause is the single
 * toggle of isPlay: pausing clears move.isPlay and disables TimeText and TimeControl, and playing
 * restores them. ClickTutorial pauses the scene and locks the UI. Each later call to Tutorial_Func
 * advances tutorial_state and runs tutorial_func_1 to tutorial_func_5 by name; the call at state 6
 * restores the UI and resumes play.
 */
using UnityEngine;
using System.Collections;

public class scene5Control : MonoBehaviour
{
	private static scene5Control _instance;
	public static scene5Control instance {
		get { return _instance; }
		set { _instance = value; }
	}
	
	public bool isTutorialActive = false;
	public Camera MoonCam, MainCam;
	public GameObject SolarSys, TimeManager, JumpTimeUI;
	public GameObject JumpTimeText;
	public UILabel yearLabel, monthLabel, dayLabel;
	private bool isZoom = false;
	private bool zooming = false;
	private bool isPlay = true;
	private bool isLock = false;
	
	public static System.DateTime nowTime;

    public GameObject TutorialUI, BlackPanel;
    public int tutorial_state = 0;
    public GameObject jumpTimeUI_t, dragScrollBar_t, SkyWindowPanel_t,nextTime,GeoPanel_t;
    public GameObject[] script;
    public GameObject mainLabel, panel;
    public UIPanel[] panels;
    public Camera sunCam;
    public BoxCollider[] collider;
    public UISprite pauseplaysprite;
    public UIPanel tutorialPanel;
	public GameObject GeoBlackPanel;
	public GameObject Map;

	public UIPanel settingPanel;

    IEnumerator Start ()
    {
        _instance = this;
        
        // Waiting for the end of the frame lets the other Start methods of this frame run first.
        yield return new WaitForEndOfFrame();
        
        if (panel.activeInHierarchy)
        {
            panel.SetActive(false);
        }
        
        // GetInt returns 0 for a missing key, so the tutorial opens by itself on a first visit
        // unless the tutorial key is 1. Tutorial6 is written before ClickTutorial, so the tutorial
        // does not open by itself again.
        if (PlayerPrefs.GetInt("tutorial") == 1)
        {
        }
        else
        {
            if (PlayerPrefs.GetInt("Tutorial6") == 0)
            {
                PlayerPrefs.SetInt("Tutorial6", 1);
                ClickTutorial();
            }
        }
		
	}


    public void ClickTutorial() //버튼 클릭하면 발동
    {

        isTutorialActive = true;
        // state = 0 으로 바꾸기 
        panel.SetActive(true);
        tutorial_state = 0;
        // PlayPause toggles rather than sets; a scene the user paused is set playing first, icon
        // and all, so this pauses it and the tutorial's end resumes it.
        if (!isPlay)
            onClickBtn();
        PlayPause();

        Tutorial_Func();
       
        //스크롤바 제어 , gui 끄기
        jumpTimeUI_t.GetComponent<TimeButtonEventListener>().offJumpSwitch();
        SkyWindowPanel_t.GetComponent<SkyWindowPanelControl>().unactiveButton();
        dragScrollBar_t.GetComponent<calanderScrollBar>().UnactiveCalander();

		GeoBlackPanel.SetActive(false);
        // Disabling every listed collider stops the scene from taking clicks until the tutorial's
        // end enables them again.
        for (int i = 0; i < collider.Length; i++)
        {
            collider[i].enabled = false;
        }
    }

    /// <summary>
    /// Trace: the call at state 0 shows the main label, and calls at states 1 to 5 start
    /// tutorial_func_1 to tutorial_func_5, leaving state at 6. The seventh call ends the tutorial.
    /// Calls are ignored while isLock is set.
    /// </summary>
    public void Tutorial_Func() //눌리면 한단계씩 쭉쭉 넘어감 
    {
        if (isLock)
        {
            return;
        }

        if (tutorial_state == 0) //스토리 시작
        {
            isLock = true;
            mainLabel.SetActive(true);
            script[4].SetActive(false);
            tutorial_state++;
            isLock = false;
            return;
        }
        //except case tutorial is end 
        if (tutorial_state >= 6)
        {
            script[4].SetActive(false);
            isLock = false;
            TutorialUI.SetActive(false);
            
            nextTime.SetActive(true);
            print("end tutorial");
            isTutorialActive = false;
            tutorialPanel.alpha = 0;
            SkyWindowPanel_t.GetComponent<SkyWindowPanelControl>().activeButton();
            for (int i = 0; i < collider.Length; i++)
            {
                collider[i].enabled = true;
            }
            // Without both saved coordinates the scene stays paused and the setting panel opens;
            // HideSettingPanel, reached through SetLatLng, then makes the resuming PlayPause call.
            if (!PlayerPrefs.HasKey("latitude") || !PlayerPrefs.HasKey("longtitude"))
            {
                ShowSettingPanel();
            }
            else
            {
                PlayPause();
            }
            return;
        }
        // StartCoroutine by string needs this name to match a method exactly, so renaming a
        // tutorial_func_N method silently skips its step.
        string func_name = "tutorial_func_" + tutorial_state; //else = tutorial state 가 1~5 일때 
        // Steps 1 to 3 finish before StartCoroutine returns, because nothing waits before their
        // single yield. Steps 4 and 5 keep isLock set through their 0.2 second wait, so clicks
        // during that wait are dropped.
        StartCoroutine(func_name);
        tutorial_state++;
    }
	
	IEnumerator StartTutorial(){
		yield return null;
		yield return null;
		PlayPause();

	}

    IEnumerator tutorial_func_1()//스토리
    {
        isLock = true;
        mainLabel.SetActive(false);
        script[0].SetActive(true);
        tutorialPanel.alpha = 1;
        isLock = false;
        yield return null;
        
    }

    IEnumerator tutorial_func_2()//달력
    {
        isLock = true;
        mainLabel.SetActive(false);
        script[0].SetActive(false);
        script[1].SetActive(true);
        // Depth 5 puts this panel in front of panels at depth 1; tutorial_func_3 lowers it back.
        panels[0].depth = 5;
        
        dragScrollBar_t.GetComponent<calanderScrollBar>().ActiveCalander();
        isLock = false;
        yield return null;

    }

    IEnumerator tutorial_func_3()//  지도
    {
        isLock = true;
        script[1].SetActive(false);
        script[2].SetActive(true);

        dragScrollBar_t.GetComponent<calanderScrollBar>().UnactiveCalander();
        panels[0].depth = 1;
        panels[1].depth = 5;
        panels[1].alpha = 1;
        Map.SetActive(true);
		GeoBlackPanel.SetActive(false);

        isLock = false;
        yield return null;
    }
    IEnumerator tutorial_func_4() //북두칠성
    {
        isLock = true;
        panels[1].alpha = 0;
        script[2].SetActive(false);
        panels[1].depth = 1;
        Map.SetActive(false); 
		GeoBlackPanel.SetActive(true);
        yield return new WaitForSeconds(.2f);
        SkyWindowPanel_t.GetComponent<SkyWindowPanelControl>().activeButton();
        script[3].SetActive(true);
        GeoBlackPanel.SetActive(false);
        isLock = false;
    }
    IEnumerator tutorial_func_5() //조회완료
    {
        isLock = true;
        GeoBlackPanel.SetActive(true);
        script[3].SetActive(false);
        Map.SetActive(false); 
        yield return new WaitForSeconds(.2f);
        script[4].SetActive(true);
        isLock = false;
    }

    /// <summary>
    /// Toggles the moon camera's viewport between the corner rect at x 0.7 and the centred rect at
    /// x 0.2. x is compared exactly, so any other x leaves the rect unchanged. i grows 0.02 per
    /// 0.02 second wait, which is about 50 steps. Each step lerps from the current rect by i*i,
    /// covering a growing share of the remaining gap before the final snap.
    /// </summary>
    IEnumerator zoomMoonCam()
	{
		float i = 0;
		zooming = true;
		if(MoonCam.rect.x == 0.7f)
		{
			while (i < 1) 
			{
				MoonCam.rect = new Rect(Mathf.Lerp(MoonCam.rect.x, 0.2f, i*i), Mathf.Lerp(MoonCam.rect.y, 0.2f, i*i), Mathf.Lerp(MoonCam.rect.width, 0.6f, i*i), Mathf.Lerp(MoonCam.rect.height, 0.6f, i*i));
				i+=0.02f;
				yield return new WaitForSeconds(0.02f);
			}
			MoonCam.rect = new Rect(0.2f, 0.2f, 0.6f, 0.6f);
		}
		else if(MoonCam.rect.x == 0.2f)
		{
			while (i < 1) 
			{
				MoonCam.rect = new Rect(Mathf.Lerp(MoonCam.rect.x, 0.7f, i*i), Mathf.Lerp(MoonCam.rect.y, 0.0f, i*i), Mathf.Lerp(MoonCam.rect.width, 0.3f, i*i), Mathf.Lerp(MoonCam.rect.height, 0.3f, i*i));
				i+=0.02f;
				yield return new WaitForSeconds(0.02f);
			}
			MoonCam.rect = new Rect(0.7f, 0.0f, 0.3f, 0.3f);
			// Camera orbit control returns only after the view shrinks back to the corner.
			MainCam.GetComponent<MyCameraOrbit>().enabled = true;
		}
		zooming = false;
	}

	/// <summary>
	/// Unlike PlayPause, this disables the move component itself along with the time components and
	/// camera orbit; gotoDate turns the same four back on and hides the jump panel.
	/// </summary>
	public void jumpDateUI()
	{
		zooming = true;
		SolarSys.GetComponent<move>().enabled = false;
		TimeManager.GetComponent<TimeText>().enabled = false;
		TimeManager.GetComponent<TimeControl>().enabled = false;
		MainCam.GetComponent<MyCameraOrbit>().enabled = false;
		JumpTimeUI.SetActive(true);
	}

	public void HideSettingPanel(){
		settingPanel.alpha = 0;
		PlayPause();
	}
	public void ShowSettingPanel(){
		settingPanel.alpha = 1;
	}

	public void SetLatLng(){
		GeoPanel_t.GetComponent<GeoPanelControl>().setActi();
		HideSettingPanel();
	}
	

	
	public void gotoDate()
	{
		
		zooming = false;
		SolarSys.GetComponent<move>().enabled = true;
		TimeManager.GetComponent<TimeText>().enabled = true;
		TimeManager.GetComponent<TimeControl>().enabled = true;
		MainCam.GetComponent<MyCameraOrbit>().enabled = true;
		JumpTimeUI.SetActive(false);
		
	}

    /// <summary>
    /// The icon is chosen from isPlay before PlayPause flips it. A running scene gets the play icon
    /// as it pauses, and a paused one gets the pause icon as it resumes.
    /// </summary>
    public void onClickBtn()
    {
        if (isPlay)
        {
            pauseplaysprite.spriteName = "btn_play";
            pauseplaysprite.GetComponent<UIButton>().normalSprite = "btn_play";
            pauseplaysprite.GetComponent<UIButton>().pressedSprite = "btn_play_push";
        }
        else
        {
            pauseplaysprite.spriteName = "btn_pause";
            pauseplaysprite.GetComponent<UIButton>().normalSprite = "btn_pause";
            pauseplaysprite.GetComponent<UIButton>().pressedSprite = "btn_pause_push";
        }
        PlayPause();
    }
	
	/// <summary>
	/// Each call flips isPlay, so a caller that needs a set state checks isPlay first, as
	/// ClickTutorial does.
	/// </summary>
	public void PlayPause()
	{
		if (isPlay)
		{
			print ("pause");
			SolarSys.GetComponent<move> ().isPlay = false;
			TimeManager.GetComponent<TimeText> ().enabled = false;
			TimeManager.GetComponent<TimeControl> ().enabled = false;
			isPlay = !isPlay;
		}
		else if (!isPlay)
		{
			print ("play");
			SolarSys.GetComponent<move> ().isPlay = true;
			TimeManager.GetComponent<TimeText> ().enabled = true;
			TimeManager.GetComponent<TimeControl> ().enabled = true;
			isPlay = !isPlay;
		}
	}
}

/*
 * Runs the phases of the second scene's visual novel. scene_2_01 picks a target field of view from
 * the screen's aspect, waits for a tap after FinishInitialLabel, zooms the camera in, fades in the
 * novel panel and starts typing the first label. Later phases hook callbacks onto each label's
 * TypewriterEffect finish event and point contentCollider's UIButtonMessage either at
 * UIFunctions_scene3's tutorial or at visualNovelUI's state machine. colliderBlocker gates input
 * between phases, while the script-window methods swap the final and novel panels through alpha.
 */
using UnityEngine;
using System.Collections;

public class visualNovelFunction_scene_2 : MonoBehaviour 
{
	// 전체 비주얼 노벨에 대한 점근
	public visualNovelUI_Ver2 visualNovelUI = null;

	// 비주얼 노벨 컨텐츠를 터치하는 영역
	public Collider contentCollider = null;

	// 화면 전체에 덮는 터치 방지막
	public Collider colliderBlocker = null;
	
	// 이벤트 딜리게이트
	private EventDelegate onFinished;

	public GameObject novelScript = null;		// 비주얼 노벨 플레이 화면
	public GameObject initialScript = null;	// 스토리 초반 나레이션
	public UIPanel finalScript = null;		// 스토리 마지막 나레이션
	public UIPanel subPanel = null;
	public UIAnchor finalScriptLabelAnchor = null;
	public UIFunctions_scene2 UIFunctions_scene3 = null;
	
	public Transform mainCam = null;		// 메인카메라
	private Camera cam;		// 메인카메라의 Camera 컴포넌트
	
	/// <summary>
	/// Set by FinishInitialLabel; until then introductionTouchDetection ignores every tap.
	/// </summary>
	private bool isActiveInitialBool = false;
	
	public TweenAlpha ta1;
	public TweenAlpha ta2;
	public TweenAlpha ta3;
	public TweenAlpha ta4;
	
	public TweenAlpha tutorial2;
	public TweenAlpha touchPanelTweenAlpha;
	
	/// <summary>
	/// Target field of view for ZoomIn; scene_2_01 raises it to 30 on 4:3 screens.
	/// </summary>
	private int view = 20;
	private float time = 1.0f;

	// 입력 방지막 켜기
	private void colliderBlockerOn()
	{
		colliderBlocker.enabled = true;

	}

	// 입력 방지막 끄기
	private void colliderBlockerOff()
	{
		colliderBlocker.enabled = false;
	}
	
	// 스토리 나레이션을 터치하였을때
	public IEnumerator introductionTouchDetection()
	{
		yield return new WaitForSeconds(0.5f);

		while( Input.GetMouseButtonDown(0) == false || this.isActiveInitialBool == false)
		{
			yield return 0;
		}

		initialScript.GetComponent<TweenAlpha>().enabled = true;

		yield return 0;
	}

	private IEnumerator scene_2_01(int stateIndex)
	{
		// 입력방지막을 킨다
		
		colliderBlockerOn();
		
		// 캐릭터 보기 모드
		
		cam = mainCam.GetComponent<Camera>();
		
		int width = Screen.width;
		int height = Screen.height;
		
		// Reduces the resolution to its aspect ratio: 1024x768 has divisor 256, which gives 4 and
		// 3.
		int ratio = gdc(width, height);
		
		int w = width / ratio;
		int h = height / ratio;
		
		if (w == 4 && h == 3)
		{
			view = 30;
		}

		
		// 스토리 나레이션 터치에 대한 대기
		yield return StartCoroutine(introductionTouchDetection());
		
		// Started without yield, so the zoom runs alongside the fades below.
		StartCoroutine(ZoomIn());
		
		// 초기 나레이션 종료
		yield return new WaitForSeconds(initialScript.GetComponent<TweenAlpha>().duration);
		
		// 미니 스크립트 활성화 
		novelScript.GetComponent<TweenAlpha>().enabled = true;
		
		StartCoroutine(visualNovelUI.firstLabelType());
		
		yield return new WaitForSeconds(novelScript.GetComponent<TweenAlpha>().duration);
		
		finalScriptOff();
		
		this.visualNovelUI.UnLock();
		
		// When the label at index stateIndex-1 finishes typing, UIFunctions_scene3.lightButtonOff
		// is called.
		this.onFinished = new EventDelegate(UIFunctions_scene3, "lightButtonOff");
		
		visualNovelUI.labels[stateIndex-1].GetComponent<TypewriterEffect>().onFinished.Add(onFinished);
		
		yield return 0;
	}

	private void scene_2_02(int stateIndex)
	{
		this.onFinished = new EventDelegate(UIFunctions_scene3, "lightButtonOn");
		
		visualNovelUI.labels[stateIndex-1].GetComponent<TypewriterEffect>().onFinished.Add(onFinished);
	}
	
	

	private void scene_2_03(int stateIndex)
	{
		contentCollider.enabled = true;

		this.onFinished = new EventDelegate(this, "ShowTouchIcon");
		visualNovelUI.labels[stateIndex-1].GetComponent<TypewriterEffect>().onFinished.Add(onFinished);

		// While this phase is current, taps on the content area go to
		// UIFunctions_scene3.ShowTutorial.
		contentCollider.GetComponent<UIButtonMessage>().target = UIFunctions_scene3.gameObject;
		contentCollider.GetComponent<UIButtonMessage>().functionName = "ShowTutorial";
		colliderBlockerOff();
	}

	private void scene_2_04(int stateIndex)
	{
		// From this phase on, taps on the content area call visualNovelUI.visualNovelStateMachine
		// directly.
		contentCollider.GetComponent<UIButtonMessage>().target = visualNovelUI.gameObject;
		contentCollider.GetComponent<UIButtonMessage>().functionName = "visualNovelStateMachine";
		colliderBlockerOff();
		
		contentCollider.enabled = true;
		
		// 아이콘 표시하기
		
		this.onFinished = new EventDelegate(this, "ShowTouchIcon");
		visualNovelUI.labels[stateIndex-1].GetComponent<TypewriterEffect>().onFinished.Add(onFinished);
	}
	
	public void InstanceCloseFinalScriptWindow()
	{
		closeScriptWindow();
	}
	
	public void InstanceOpenScriptWindow()
	{
		openScriptWindow();
	}
	
	public void FinishInitialLabel()
	{
		// Releases the tap wait in introductionTouchDetection and starts the ta1 and ta2 fades.
		this.isActiveInitialBool = true;
		ta1.enabled = true;
		ta2.enabled = true;
	}
	
	// 서서히 사라지는 미니 스크립트 ( Alpha )
	
	IEnumerator fadeNovelScript(bool isFadeOut)
	{
		TweenAlpha novelScriptTweenAlpha = novelScript.GetComponent<TweenAlpha>();
		
		if(isFadeOut == true)
		{
			// 사라지기
			
			novelScriptTweenAlpha.duration = 0.5f;
			novelScriptTweenAlpha.from = 1.0f;
			novelScriptTweenAlpha.to = 0.0f;
			// Rewinding before PlayForward makes the tween restart from the new from value, even
			// if it has already run.
			novelScriptTweenAlpha.ResetToBeginning();
			novelScriptTweenAlpha.PlayForward();
			novelScriptTweenAlpha.enabled = true;
		}
		else if(isFadeOut == false)
		{
			// 나타나기
			
			novelScriptTweenAlpha.duration = 1.0f;
			novelScriptTweenAlpha.from = 0.0f;
			novelScriptTweenAlpha.to = 1.0f;
			novelScriptTweenAlpha.ResetToBeginning();
			novelScriptTweenAlpha.PlayForward();
			novelScriptTweenAlpha.enabled = true;
			
			// Only the fade-in waits out its duration; a fade-out returns at once while the tween
			// keeps running.
			yield return new WaitForSeconds(novelScriptTweenAlpha.duration);
		}
		
		yield return 0;
	}
	
	// 미니 스크립트 중 시간이 표시된 부분을 터치하였을 때 재생되는 완료 스크립트
	private void finalScriptOn()
	{
		GameManager.instance.ActiveBtn();
		finalScript.alpha = 1.0f;
		subPanel.alpha = 0.0f;
		subPanel.alpha = 1.0f;
		finalScriptLabelAnchor.enabled = true;
	}
	
	private void novelScriptOn()
	{
		StartCoroutine(fadeNovelScript(false));
	}
	
	private void novelScriptOff()
	{
		StartCoroutine(fadeNovelScript(true));
	}
	
	// 티아모니터 눌렀을때 활성화되는 팝업창
	private void openScriptWindow()
	{
		finalScriptOn();
		novelScriptOff();
		
		this.visualNovelUI.isOnceTouch = false;
		
	}
	
	// 완료 스크립트 지우기
	private void closeScriptWindow()
	{
		finalScriptOff();
		novelScriptOn();
	}
	
	private void finalScriptOff()
	{
		finalScript.alpha = 0.0f;
	}
	
	IEnumerator ZoomIn()
	{
		float i = 0.0f;
		while(true)
		{
			// Each frame closes a share i² of the remaining gap to the fixed camera pose, so the
			// approach starts slowly. i grows by 0.2 per second, so the loop ends after about five
			// seconds, when the share reaches 1.
			mainCam.position = Vector3.Lerp(mainCam.position, new Vector3(6.4f, 20f, 1f), i*i);
			cam.fieldOfView = Mathf.Lerp(cam.fieldOfView, view, i*i);
			
			i += Time.deltaTime * 0.2f;
			if( i > 1.0f )  break;
			yield return 0;
		}
	}
	
	public void ShowTouchIcon(int state)
	{
		// Acts only when state is 0; any other value returns without showing the icon.
		if(state != 0)
			return;
		
		// Sets the delay ShowIcon waits before fading the icon in; it starts at 1.0 and is set to
		// 0.5 here.
		time = 0.5f;
		
		StartCoroutine(ShowIcon());
		
	}

	// 처음부터 모니터 터치 안했을시 스킵
	public void Recovery()
	{
		// 건드린 버튼이 아무 것도 없을 때
		ta3.enabled = false;
		// Hides the ta3 and ta4 sprites with their tweens stopped, and leaves tutorial2 fully
		// visible.
		ta3.GetComponent<UISprite>().alpha = 0.0f;
		
		ta4.enabled = false;
		ta4.GetComponent<UISprite>().alpha = 0.0f;
		
		tutorial2.enabled = false;
		tutorial2.GetComponent<UISprite>().alpha = 1.0f;
	}
	
	IEnumerator ShowIcon()
	{
		yield return new WaitForSeconds(time);
		tutorial2.ResetToBeginning();
		tutorial2.PlayForward();
		// visualNovelUI is unlocked at the moment the hint icon begins to fade in.
		this.visualNovelUI.UnLock();
		tutorial2.enabled = true;
	}
	
	/// <summary>
	/// Finds the greatest common divisor by trial division, keeping the largest c up to the smaller
	/// argument that divides both. For example, gdc(1920, 1080) = 120, so 1920x1080 reduces to
	/// 16:9.
	/// </summary>
	int gdc(int a, int b)
	{
		int c, d;
		int f=0;
		
		d = a<b?a:b;
		
		for (c=1; c<=d; c++)
		{
			if ((a%c==0) && (b%c==0)) 
				f = c;
		}
		return f;
		
	}
	
}

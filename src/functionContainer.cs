using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the scene 1 phase handlers; the per-phase methods are looked up by name, so they take the
/// state index even when unused.
/// </summary>
public class functionContainer : MonoBehaviour
{
	public visualNovelUI visualNovelUI = null;

	// 비주얼 노벨 컨텐츠를 터치하는 영역
	public Collider contentCollider = null;

	// 화면 전체에 덮는 터치 방지막
	public Collider colliderBlocker = null;
	
	// 이벤트 딜리게이트  (주로 모종의 함수를 발동시키기 위한 이벤트)
	private EventDelegate onFinished;


	public GameObject novelScript = null;		// 비주얼 노벨 플레이 화면
	public GameObject initialScript = null;	// 스토리 초반 나레이션
	public GameObject finalScript = null;		// 스토리 마지막 나레이션
	
	private void Start()
	{

	}

	private void Update()
	{
		
	}

	/// <summary>
	/// Order matters: wait for the tap, then let the intro fade run its full duration before fading
	/// in the play screen, and only then start typing.
	/// </summary>
	private IEnumerator scene_1_01(int stateIndex)
	{
		// Scene 1의 1번 페이즈

		// 시작 화면 터칭에 대한 대기
		yield return StartCoroutine(introductionTouchDetection());

		// 초기 나레이션 타이핑 효과 종료
		visualNovelUI.labels[0].enabled = false;

		// 초기 나레이션 껏다 키기 및 비주얼 노벨 플레이 화면 띄우기
		yield return new WaitForSeconds(initialScript.GetComponent<TweenAlpha>().duration);

		novelScript.GetComponent<TweenAlpha>().enabled = true;
		yield return new WaitForSeconds(novelScript.GetComponent<TweenAlpha>().duration);
		
		//인트로 애니메이션 실행
		StartCoroutine(visualNovelUI.firstLabelType());
		
		yield return 0;
	}

	private void scene_1_02(int stateIndex)
	{
		// Scene 1의 2번 페이즈
	}

	private void scene_1_03(int stateIndex)
	{
		// Scene 1의 3번 페이즈
	}

	private IEnumerator scene_1_04(int stateindex)
	{

		yield return 0;
	}

	// 터치 방지막 껏다 키기

	private void colliderBlockerOn()
	{
		colliderBlocker.enabled = true;

	}

	private void colliderBlockerOff()
	{
		colliderBlocker.enabled = false;
	}

	private void finalScriptOn()
	{
		finalScript.SetActive(true);
	}
	
	// 시작 화면 터치 기다리기
	public IEnumerator introductionTouchDetection()
	{
		// The half-second delay keeps a tap from the previous screen from skipping the intro at
		// once.
		yield return new WaitForSeconds(0.5f);

		// GetMouseButtonDown is true for one frame only, so this polls once per frame until a
		// fresh press arrives.
		while( Input.GetMouseButtonDown(0) ==false)
		{
			yield return 0;
		}

		initialScript.GetComponent<TweenAlpha>().enabled = true;

		yield return 0;
	}
}

using UnityEngine;

/**
 * 게임 관리자
 * 게임 전체 관리
 * 팝업창(메뉴, 노벨모드 피드백창) 관리
 * 네비게이팅(이전, 다음, 처음으로 등등 씬 이동) 관리
 */
//! 게임의 전체적인 조율을 하는 클래스
public class GameManager : MonoBehaviour {
	public UIPanel menuPanel;
	public UIPanel finalPanel;
	public UIPanel novelPanel;
	public GameObject nextBtn;
	public GameObject prevBtn;
	public UIPanel purchasePanel;
	public GameObject functionContainer;

	private UIRoot root;

	private static GameManager _instance;
	public static GameManager instance {
		get {
			return _instance;
		}
		set {
			_instance = value;
		}
	}
	
	/**
	 * 게임 매니져의 인스턴스 인지 
	 * 화면 사이즈의 gcd값 지정
	 */
	//! gcd(크기 계산용)값 지정
	void Awake() {
		// The last GameManager to wake becomes the instance. Nothing here guards against
		// duplicates.
		_instance = this;

		root = GetComponent<UIRoot>();

		Time.fixedDeltaTime = 0.02f;
		Time.timeScale = 1;

		int width = Screen.width;
		int height = Screen.height;

		// Screen sizes are positive, so the gcd is at least 1. For 1920x1080 it is 120, which
		// gives 16:9 in a and b.
		int gcdValue = gdc(width, height);

		int a = width/gcdValue;
		int b = height/gcdValue;

	}

	//! 두 수의 최대공약수를 구하는 함수
	private int gdc(int a, int b) {
		int c, d, max2 = 0;

		// The loop tests every c up to min(a, b). If either value is 0 or less, the loop is
		// skipped and 0 is returned.
		d = a < b ? a : b;

		for (c = 1; c <= d; ++c) {
			if (a%c == 0 && b%c == 0)
				max2 = c;
		}
		return max2;
	}

	// 초기화 함수
	public void init() {

		CloseMenuPopup();
	}

	// 이전 페이지로 이동
	public void prev() {
		GlobalMethod.instance.MovePrevScene();
	}
	
	// 다음 페이지로 이동
	public void next() {
		GlobalMethod.instance.MoveNextScene();
	}
	
	// 현재 페이지 새로 불러오기
	public void reset() {
		// This reloads the current scene by its build index.
		GlobalMethod.instance.MoveScene(Application.loadedLevel);
	}
	
	// 메인화면으로 이동
	public void home() {
		GlobalMethod.instance.MoveScene("main");
	}
	
	//! 메뉴창 열기
	public void OpenMenuPopup() {
		menuPanel.gameObject.SetActive(true);
		// The panel is activated and given alpha 1. The close method only sets alpha, so it is
		// always reopened this way.
		menuPanel.alpha = 1;
	}
	
	//! 메뉴창 닫기
	public void CloseMenuPopup() {
		// Menu panel이 켜지는 현상을 해결하기 위해 alpha로 setting하도록 수정
		menuPanel.alpha = 0;
	}
	
    //! 구입창 호출
	public void OpenPurchasePanel() {
        purchasePanel.gameObject.SetActive(true);
        purchasePanel.alpha = 1;
    }

	//! 구입창 종료
	public void ClosePurchasePanel() {
        // Purchase closing also deactivates the panel, unlike the menu, which only hides it with
        // alpha.
        purchasePanel.alpha = 0; //정적창 비활성화
		purchasePanel.gameObject.SetActive(false);
    }

	//! 페이지 이동 버튼 활성화
	public void ActiveBtn() {
		nextBtn.GetComponent<UISprite>().color = Color.white;
		nextBtn.GetComponent<UIButton>().defaultColor = Color.white;
		nextBtn.GetComponent<BoxCollider>().enabled = true;
		prevBtn.GetComponent<UISprite>().color = Color.white;
		prevBtn.GetComponent<UIButton>().defaultColor = Color.white;
		prevBtn.GetComponent<BoxCollider>().enabled = true;
	}

	// 결과판 닫기
	public void CloseFinalBoard()
	{
		// DontRequireReceiver means nothing happens if no component on the container handles the
		// message.
		functionContainer.SendMessage("closeScriptWindow", null, SendMessageOptions.DontRequireReceiver);
	}
}

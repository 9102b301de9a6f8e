/*
 * Swaps the man's sprite between smiling and normal as he is grabbed and released. When he is held
 * while go's local y rotation lies between 265 and 275 degrees, it unlocks the visual novel and
 * advances its state machine. The first instance to start becomes the static instance that
 * moon_Touch_Moving calls.
 */
using UnityEngine;

public class manImageChange : MonoBehaviour {

	public static manImageChange instance = null;
	public UIFunctions_scene2 v = null;
	public visualNovelUI_Ver2 ver = null;
	public Sprite smileSprite = null;
	public Sprite normalSprite = null;
	public bool isActive = false;
	public bool isTouch = false;
	public GameObject go = null;

	// Use this for initialization
	void Start () {

		if (instance == null)
		{
			instance = this;
		}

	}
	
	// Update is called once per frame
	void Update () {
	
		// isActive latches after the first trigger, so the unlock and state advance happen only
		// once.
		if (isActive == true)
		{
			return;
		}

		// isTouch is true only between smiling and normal, that is, while the man is being held.
		if (isTouch == true)
		{
			// 달을 기다려주는 남자의 모습일때 
			if (go.transform.localEulerAngles.y > 265 &&
				go.transform.localEulerAngles.y < 275 ||
				go.transform.localEulerAngles.y < -95 &&
				go.transform.localEulerAngles.y > -85)
			{
				isActive = true;
				ver.UnLock();
				ver.visualNovelStateMachine();
			}
		}
	}
	
	public void smiling()
	{
		gameObject.GetComponent<SpriteRenderer>().sprite = smileSprite;
		isTouch = true;
	}

	public void normal()
	{
		gameObject.GetComponent<SpriteRenderer>().sprite = normalSprite;
		isTouch = false;
	}


}

/*
 * Drives a resizable, zoomable sky window. Start records EarthCam's starting viewport rect and
 * sizes the frame and black backing sprites to match it, using a reference resolution chosen from
 * the screen's aspect ratio. sizeCon switches the window between that normal size and a
 * half-screen size with a 50-step coroutine, and the nowZooming flag stops two of these runs from
 * overlapping. zoomIn and zoomOut start coroutines that change EarthCam's field of view on each
 * fixed step, within 1 to 30, until stopZooming clears the shared zooming flag. The remaining
 * methods show or hide the object and record that state in the static EarthCamOn.
 */
using UnityEngine;
using System.Collections;

public class SkyWindowPanelControl : MonoBehaviour {
    
    public Camera EarthCam, SkyboxCam;
	public static bool EarthCamOn = false;
    public GameObject AlphaController;
    public Transform skyFrame, zoomIn_btn, zoomOut_btn, zooming_btn, black_win;
    private UISprite skySprite, blackWindow, zoomSprite;
    private UIButton zoomBtn;
    private bool zooming = false, isBigWindow = false, nowZooming = false;
    private Rect t_Rect;
    private Vector3 zoomInEnlargePosition, zoomOutEnlargePosition, zoomInPosition, zoomOutPosition;
    private float enlargeWidth , enlargeHeight , nomalWidth , nomalHeight ;
    private Vector3 t_winPos = new Vector3(-351.54f, -195.5f, 0);
    private Vector2 t_winSize = new Vector2(1280, 876);
    private int toTargetWidth, toTargetHeight;
	
	// Use this for initialization
	void Start () {
        t_Rect = EarthCam.rect;
        skySprite = skyFrame.GetComponent<UISprite>();
        blackWindow = black_win.GetComponent<UISprite>();
        zoomSprite = zooming_btn.GetComponent<UISprite>();
        zoomBtn = zooming_btn.GetComponent<UIButton>();
        /*==== set window size =====*/

        int t_ScreenX = Screen.width;
        int t_ScreenY = Screen.height;

        // The screen size is reduced by its greatest common divisor to get the aspect ratio:
        // 1920x1080 has divisor 120, giving 16:9, so the reference size becomes 1280x720. At
        // 1366x768 the divisor is 2, giving 683:384, so the else branch uses real pixels with an
        // enlarged size of 685x384.
        int gdc = GDC(t_ScreenX, t_ScreenY);

        int ratioX = t_ScreenX / gdc;
        int ratioY = t_ScreenY / gdc;

        if (ratioX == 16 && ratioY == 9)
        {
            enlargeWidth = 642; enlargeHeight = 360;
            t_ScreenX = 1280; t_ScreenY = 720;
        }
        else if (ratioX == 4 && ratioY == 3)
        {
            enlargeWidth = 514; enlargeHeight = 384;
            t_ScreenX = 1024; t_ScreenY = 768;            
        }
        else
        {
            enlargeWidth = (t_ScreenX / 2) + 2; enlargeHeight = (t_ScreenY / 2);
        }
        
        // The normal sprite size is the camera rect's fraction of the reference size plus 2 extra
        // width pixels, matching the +2 in the enlarged sizes. For example, a width fraction of
        // 0.25 at 1280 gives 322.
        nomalWidth = (int)(t_ScreenX * EarthCam.rect.width) + 2;
        nomalHeight = (int)(t_ScreenY * EarthCam.rect.height);

        skyFrame.GetComponent<UISprite>().width = (int)nomalWidth;
        skyFrame.GetComponent<UISprite>().height = (int)nomalHeight;
        black_win.GetComponent<UISprite>().width = skyFrame.GetComponent<UISprite>().width;
        black_win.GetComponent<UISprite>().height = skyFrame.GetComponent<UISprite>().height;
    }

    /// <summary>
    /// For positive inputs, tries every candidate from 1 up to the smaller value and keeps the last
    /// one that divides both, which is the greatest common divisor.
    /// </summary>
    int  GDC(int a, int b)
    {
        int t_a= 0;
        int min = (a < b) ? a : b;
        for(int i=1; i<=min;i++)
        {
            if (a % i == 0 && b % i == 0)
            {
                t_a = i;
            }
        }
        return t_a;
    }
	
	/*==== zoom ====*/
    public void zoomIn()
    {
        if (EarthCam.fieldOfView > 1)
        {
            zooming = true;
            StartCoroutine("zoomIN");
        }
    }
    public void zoomOut()
    {
        if (EarthCam.fieldOfView < 30)
        {
            zooming = true;
            StartCoroutine("zoomOUT");
        }
    }
    /// <summary>
    /// The zoom coroutines check this flag at the top of each loop, so they end on their next fixed
    /// step.
    /// </summary>
    public void stopZooming()
    {
        zooming = false;
    }
    /*================*/
	
	/*==== window size ====*/
    public void sizeCon()
    {
        // Ignored while an animation is running; the flag is only cleared when sizeControl reaches
        // its end.
        if (!nowZooming)
        {
            StartCoroutine("sizeControl");
        }
    }
    /// <summary>
    /// Each of the 50 steps lerps from the current values toward the target by t*t, with t rising
    /// 0.02 per step. Because each step starts from the previous result, the motion speeds up; on
    /// the last step t is 0.98, so the factor is about 0.96. Both cameras share one rect, and the
    /// button is disabled until the run ends.
    /// </summary>
    public IEnumerator sizeControl()
    {
        float t = 0f; 
        nowZooming = true;
        
        if (!isBigWindow)
        {
            zoomSprite.spriteName = "btn_reduce";
            zoomBtn.normalSprite = "btn_reduce";
            zoomBtn.pressedSprite = "btn_reduce_push";
            zoomBtn.enabled = false;
            Vector3 t_zoomin = zoomInEnlargePosition;
            Vector3 t_zoomout = zoomOutEnlargePosition;
            for (int i = 0; i < 50; i++)
            {
                EarthCam.rect = new Rect(EarthCam.rect.x, EarthCam.rect.y,Mathf.Lerp(EarthCam.rect.width, 0.5f, t * t), Mathf.Lerp(EarthCam.rect.height, 0.5f, t * t));
                SkyboxCam.rect = EarthCam.rect;
                // The width and height are cast to int, so each step truncates the lerp result
                // toward zero.
                skyFrame.GetComponent<UISprite>().width = (int)Mathf.Lerp(skyFrame.GetComponent<UISprite>().width, enlargeWidth, t * t);
                skyFrame.GetComponent<UISprite>().height = (int)Mathf.Lerp(skyFrame.GetComponent<UISprite>().height, enlargeHeight, t * t);
                black_win.GetComponent<UISprite>().width = skyFrame.GetComponent<UISprite>().width;
                black_win.GetComponent<UISprite>().height = skyFrame.GetComponent<UISprite>().height;
                t += 0.02f;
                yield return new WaitForFixedUpdate();
            }
            // The direction flag flips only after the loop finishes, so a rerun from OnEnable
            // animates in the same direction.
            isBigWindow = true;
        }
        else
        {
            zoomSprite.spriteName = "btn_enlarge";
            zoomBtn.normalSprite = "btn_enlarge";
            zoomBtn.pressedSprite = "btn_enlarge_push";
            zoomBtn.enabled = false;
            Vector3 t_zoomin = zoomInPosition;
            Vector3 t_zoomout = zoomOutPosition;
            for (int i = 0; i < 50; i++)
            {
                // Shrinks back to the rect captured in Start instead of a fixed fraction.
                EarthCam.rect = new Rect(EarthCam.rect.x, EarthCam.rect.y, Mathf.Lerp(EarthCam.rect.width, t_Rect.width, t * t), Mathf.Lerp(EarthCam.rect.height, t_Rect.height, t * t));
                SkyboxCam.rect = EarthCam.rect;
                skyFrame.GetComponent<UISprite>().width = (int)Mathf.Lerp(skyFrame.GetComponent<UISprite>().width, nomalWidth, t * t);
                skyFrame.GetComponent<UISprite>().height = (int)Mathf.Lerp(skyFrame.GetComponent<UISprite>().height, nomalHeight, t * t);
                black_win.GetComponent<UISprite>().width = skyFrame.GetComponent<UISprite>().width;
                black_win.GetComponent<UISprite>().height = skyFrame.GetComponent<UISprite>().height;
                t += 0.02f;
                yield return new WaitForFixedUpdate();
            }
            isBigWindow = false;
        }
        nowZooming = false;
        zoomBtn.enabled = true;
    }
    /*=============*/

    public IEnumerator zoomIN()
    {
        // The step grows by 0.002 on every fixed step (0.05, then 0.052, then 0.054, and so on),
        // so holding the button speeds up the zoom. The field of view is clamped at 1.
        float i = 0.05f;
        while (zooming)
        {
            if (EarthCam.fieldOfView > 1)
            {
                EarthCam.fieldOfView -= i;
                if (EarthCam.fieldOfView < 1)
                {
                    EarthCam.fieldOfView = 1;
                }
                i += 0.002f;
                yield return new WaitForFixedUpdate();
            }
            else
                break;
        }
    }
    public IEnumerator zoomOUT()
    {
        float i = 0.05f;
        while (zooming)
        {
            if (EarthCam.fieldOfView < 30)
            {
                // Mirrors zoomIN, widening the field of view with the same growing step and
                // clamping it at 30.
                EarthCam.fieldOfView += i;
                i += 0.002f;
                if (EarthCam.fieldOfView > 30)
                {
                    EarthCam.fieldOfView = 30;
                }
                yield return new WaitForFixedUpdate();
            }
            else
                break;
        }
    }
	
    void OnEnable()
    {
        // A size animation cut off when the window was hidden runs again to its end.
        if (nowZooming)
            StartCoroutine("sizeControl");
    }

    public void onoff()
    {
        // EarthCamOn is static, so it is shared by every instance; unlike activeButton, this does
        // not touch the cameras' enabled state.
        EarthCamOn = !EarthCamOn;
        print("onoff : "+ EarthCamOn);
        // Deactivating this object also stops any coroutine it is running; OnEnable restarts a
        // cut-off size animation.
        this.gameObject.SetActive(EarthCamOn);        
    }

    public void setActi(bool tt)
    {
        EarthCamOn = tt;
        this.gameObject.SetActive(tt);
    }

    public void activeButton()
    {    EarthCamOn = true;
        this.gameObject.SetActive(true);
        SkyboxCam.enabled = true;
        EarthCam.enabled = true;
    }
    public void unactiveButton()
    {    EarthCamOn = false;
        this.gameObject.SetActive(false);
        SkyboxCam.enabled = false;
        EarthCam.enabled = false;
    }
    
}

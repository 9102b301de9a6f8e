/*
 * Runs the numbered steps of the scene-one lesson. Each scene_1_NN coroutine takes a state index
 * and chains camera moves, scale changes, alpha tweens and tutorial overlays, and many of them
 * finish by advancing the visualNovelUI state machine. Several steps hook a callback onto the
 * TypewriterEffect of labels[stateIndex - 1], so an action fires only when that line has finished
 * typing. Shared fields link the parts: dontDragTouch gates cameraMove, time feeds ShowIcon, and
 * isActiveInitialBool must be set by FinishInitialLabel before the intro click counts. Start must
 * run before Recovery, which uses the tweens it caches.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class visualNovelFunction_scene_1 : MonoBehaviour
{
    public Collider scriptCollider;
    public visualNovelUI visualNovelUI;
    public changeSolarScale changeSolarScale;
    public OrbitFor1[] orbitControl;

    /// <summary>
    /// Reused by scene_1_02 and scene_1_03; each assigns a new delegate before adding it to that
    /// step's label.
    /// </summary>
    EventDelegate onFinished;

    public Collider colliderBlocker;
    public UIButtonMessage contentCollider;

    public GameObject novelScript;

    public UIPanel finalScript;
    public UIPanel SubPanel;
    public UIAnchor finalScriptLabelAnchor;

    float time;



    TweenAlpha touchPanelTweenAlpha;
    TweenAlpha novelTA;
    TweenAlpha novelFinger;

    public Camera uiCamera;
    
    public Transform cameraTransform;
    public Transform nomalTransform;
    public GameObject enlargeTransform;

    public planetAndCameraControl control;

    /// <summary>
    /// Stays false until FinishInitialLabel runs; until then introductionTouchDetection ignores
    /// every click.
    /// </summary>
    bool isActiveInitialBool = false;

    public TweenAlpha ta1;
    public TweenAlpha ta2;

    public TweenAlpha tutorial1;
    public TweenAlpha tutorial;
    public TweenAlpha tutorial2;

    public TwoTouchDrag drag;
    /// <summary>
    /// cameraMove's loops run only while this is true; goToTheEarthSystemView sets it, and a
    /// two-finger touch in the earth branch clears it.
    /// </summary>
    bool dontDragTouch = false;
    /// <summary>
    /// At 0.2 per second, holding A moves the camera from start to target in about 5 seconds.
    /// </summary>
    float cameraMovingSpeed = 0.2f;
    public GameObject speedBtn;
    public UILabel speedLabel;

    void Start()
    {
        // Caches the touch panel's tween and those of its "Circle" and "Finger" children, which
        // Recovery later hides.
        touchPanelTweenAlpha = visualNovelUI.touchPanel.GetComponent<TweenAlpha>();
        novelTA = touchPanelTweenAlpha.transform.FindChild("Circle").GetComponent<TweenAlpha>();
        novelFinger = touchPanelTweenAlpha.transform.FindChild("Finger").GetComponent<TweenAlpha>();
    }

    IEnumerator scene_1_01(int stateIndex)
    {
        // The intro first waits for a valid click, then one second, before orbits start and the
        // first label begins typing.
        Application.targetFrameRate = 60;
        yield return StartCoroutine(introductionTouchDetection());
        yield return new WaitForSeconds(1f);
        enableOrbit();
        finalScriptOff();
        // Not awaited, so the first label types while scriptOn fades the script in.
        StartCoroutine(visualNovelUI.firstLabelType());
        yield return StartCoroutine(scriptOn());

        yield return 0;
    }
    //------------
    IEnumerator scene_1_02(int stateIndex)
    {
        colliderBlockerOn();
        arrow_EarthSystem_On();

        contentCollider.enabled = false;

        // Fires ShowEnlargeTutorial when this step's line finishes typing; labels is zero-based,
        // so stateIndex 2 uses labels[1].
        onFinished = new EventDelegate(this, "ShowEnlargeTutorial");
        visualNovelUI.labels[stateIndex - 1].GetComponent<TypewriterEffect>().onFinished.Add(onFinished);

        // With DontRequireReceiver, the message is dropped without error if no receiver handles
        // it.
        visualNovelUI.SendMessage("visualNovelStateMachine", SendMessageOptions.DontRequireReceiver);

        // Dragging is reset and enabled only after 2.2 seconds, so touches made during that delay
        // move nothing.
        yield return new WaitForSeconds(2.2f);
        drag.Reset();
        drag.enabled = true;

    }
    //----------
    IEnumerator scene_1_03(int stateIndex)
    {
        // Hides the enlarge tutorial only if the previous step left it fully visible.
        if (tutorial1.GetComponent<UIPanel>().alpha == 1) tutorial1.GetComponent<UIPanel>().alpha = 0;

        onFinished = new EventDelegate(this, "ShowReduceTutorial");
        visualNovelUI.labels[stateIndex - 1].GetComponent<TypewriterEffect>().onFinished.Add(onFinished);

        // The moon orbit starts again before the reduce gesture is taught.
        control.moonSystem.GetComponent<Modified_Orbit>().enabled = true;

        yield return new WaitForSeconds(2.5f);
        drag.SwitchOn();
        drag.Reset();
        drag.enabled = true;

    }
    //--------------------
    IEnumerator scene_1_04(int stateindex)
    {
        if (tutorial.GetComponent<UIPanel>().alpha == 1) tutorial.GetComponent<UIPanel>().alpha = 0;
        
        contentCollider.enabled = true;

        yield return new WaitForEndOfFrame();
        
        // A fade-out returns without waiting, so it runs alongside the camera move that follows.
        StartCoroutine(fadeNovelScript(true));
        colliderBlockerOn();

        // The camera return and then the toy-scale change finish, in that order, before the script
        // fades back in and the novel advances.
        yield return StartCoroutine(planetAndCameraControl.instance.goToTheSolarSystemView());

        yield return StartCoroutine(changeSolarScale.goToTheToyScale());

        yield return StartCoroutine(fadeNovelScript(false));
        visualNovelUI.visualNovelStateMachine();
    }
    //-------------------------
    IEnumerator scene_1_05(int stateIndex)
    {

        finalScript.gameObject.SetActive(true);
        // colliderBlockerOff is queued to run when this step's line finishes typing.
        visualNovelUI.labels[stateIndex - 1].GetComponent<TypewriterEffect>().onFinished.Add(new EventDelegate(this, "colliderBlockerOff"));

        yield return 0;
    }
    //---------------------------
    IEnumerator scene_1_06(int stateIndex)
    {
        colliderBlockerOn();
        // The line drawing is awaited, so the blocker calls bracket its whole animation.
        yield return StartCoroutine(drawLine.instance.sunToEarthToMoonLine());
        colliderBlockerOff();
        yield return 0;
    }
    //-----------------
    IEnumerator scene_1_07(int stateIndex)
    {
        StartCoroutine(fadeNovelScript(true));
        colliderBlockerOn();
        // The year label finishes before the month explanation starts, and the script fades back
        // only after both.
        yield return StartCoroutine(labelSystem.instance.yearLabel());
        yield return StartCoroutine(changeSolarScale.monthExplanation());
        yield return StartCoroutine(fadeNovelScript(false));
        visualNovelUI.visualNovelStateMachine();
        yield return 0;
    }
    //--------------------
    IEnumerator scene_1_08(int stateIndex)
    {
        visualNovelUI.labels[stateIndex - 1].GetComponent<TypewriterEffect>().onFinished.Add(new EventDelegate(this, "colliderBlockerOff"));
        yield return 0;
    }
    //--------------------
    IEnumerator scene_1_09(int stateIndex)
    {
        yield return 0;
    }
    //-------------------
    IEnumerator scene_1_10(int stateIndex)
    {
        StartCoroutine(fadeNovelScript(true));
        colliderBlockerOn();
        contentCollider.enabled = false;
        speedBtn.SetActive(true);

        
        yield return StartCoroutine(changeSolarScale.yearExplanation());
        // Time scale goes back to 1 before the speed button is hidden, so later steps run at
        // normal speed whatever multiplier was chosen.
        Time.timeScale = 1;
        speedBtn.SetActive(false);
        yield return StartCoroutine(fadeNovelScript(false));
        visualNovelUI.visualNovelStateMachine();

        yield return 0;
    }
    //------------------------
    IEnumerator scene_1_11(int stateIndex)
    {
        contentCollider.enabled = true;
        visualNovelUI.labels[stateIndex - 1].GetComponent<TypewriterEffect>().onFinished.Add(new EventDelegate(this, "colliderBlockerOff"));
        yield return 0;
    }

    //-------------------
    IEnumerator scene_1_12(int stateIndex)
    {
        // From here a click on the content sends openScriptWindow to this object instead of its
        // previous target.
        contentCollider.target = gameObject;
        contentCollider.functionName = "openScriptWindow";
        yield return 0;
    }
    //----------------
    void colliderBlockerOn()
    {
    }
    void colliderBlockerOff()
    {
    }
    void novelScriptOn()
    {
        StartCoroutine(fadeNovelScript(false));
    }
    void novelScriptOff()
    {
        StartCoroutine(fadeNovelScript(true));
    }
    void finalScriptOn()
    {
        GameManager.instance.ActiveBtn();
        finalScript.alpha = 1;
        finalScript.gameObject.SetActive(true);
        SubPanel.alpha = 0;
        SubPanel.alpha = 1;
        finalScriptLabelAnchor.enabled = true;
    }
    void finalScriptOff()
    {
        finalScript.gameObject.SetActive(false);
    }
    void nextScene()
    {
        // Loads the scene after the current one in build order.
        Application.LoadLevel(Application.loadedLevel + 1);
    }
    /// <summary>
    /// Opening and closing are mirror pairs: one shows the final script and fades the novel script
    /// out, the other reverses both.
    /// </summary>
    void openScriptWindow()
    {
        finalScriptOn();
        novelScriptOff();
    }
    void closeScriptWindow()
    {
        finalScriptOff();
        novelScriptOn();
    }
    public void InstanceCloseFinalScriptWindow()
    {
        closeScriptWindow();
    }
    public void InstanceOpenScriptWindow()
    {
        openScriptWindow();
    }

    /// <summary>
    /// Sets the flag introductionTouchDetection checks and starts the two intro tweens.
    /// </summary>
    public void FinishInitialLabel()
    {
        isActiveInitialBool = true;
        ta1.enabled = true;
        ta2.enabled = true;  
    }
    public void ShowEnlargeTutorial()
    {
        tutorial1.enabled = true;
        tutorial1.GetComponent<UIPanel>().alpha = 1;
    }
    public void HideEnlargeTutorial()
    {
        tutorial1.enabled = false;
        tutorial1.GetComponent<UIPanel>().alpha = 0;
    }
    public void ShowReduceTutorial()
    {
        tutorial.enabled = true;
        tutorial.GetComponent<UIPanel>().alpha = 1;
    }
    public void HideReduceTutorial()
    {
        tutorial.enabled = false;
        tutorial.GetComponent<UIPanel>().alpha = 0;
    }
    IEnumerator fadeNovelScript(bool isFadeOut)
    {
        TweenAlpha novelScriptTweenAlpha = novelScript.GetComponent<TweenAlpha>();



        // A fade-out takes 0.5 s and returns at once; a fade-in takes 1 s and waits that long, so
        // a caller yielding on it resumes once the script is fully visible.
        if (isFadeOut)
        {
            novelScriptTweenAlpha.duration = 0.5f;
            novelScriptTweenAlpha.from = 1;
            novelScriptTweenAlpha.to = 0;
            novelScriptTweenAlpha.ResetToBeginning();
            novelScriptTweenAlpha.PlayForward();
            novelScriptTweenAlpha.enabled = true;
        }
        else if (!isFadeOut)
        {
            novelScriptTweenAlpha.duration = 1;
            novelScriptTweenAlpha.from = 0;
            novelScriptTweenAlpha.to = 1;
            novelScriptTweenAlpha.ResetToBeginning();
            novelScriptTweenAlpha.PlayForward();
            novelScriptTweenAlpha.enabled = true;
            yield return new WaitForSeconds(novelScriptTweenAlpha.duration);
        }
        yield return 0;

    }
    //----------------------------------------

    //지구 시스템으로 카메라 이동 후 다음 상태로 넘어가게 하는 코루틴
    public IEnumerator goToTheEarthSystemView()
    {
        print("kxkxkxk");
        dontDragTouch = true;
        // Keeps enlargeTransform's x and z but fixes the height at 2.5.
        Vector3 endPosition = new Vector3(enlargeTransform.transform.position.x, 2.5f, enlargeTransform.transform.position.z);
        yield return StartCoroutine(cameraMove(cameraTransform.transform, endPosition, false));
        visualNovelUI.SendMessage("visualNovelStateMachine", SendMessageOptions.DontRequireReceiver);
        yield return 0;

    }
    //태양 시스템으로 카메라 이동 후 다음 상태로 넘어가게 하는 코루틴
    public IEnumerator goToTheSolarSystemView()
    {
        yield return StartCoroutine(cameraMove(cameraTransform, nomalTransform.position, true));
        visualNovelUI.SendMessage("visualNovelStateMachine", SendMessageOptions.DontRequireReceiver);
        yield return 0;
    }

    //카메라 이동
    IEnumerator cameraMove(Transform movingCameraTransform, Vector3 targetPosition, bool isGoToSolarView)
    {
        float t = 0;
        Vector3 startPosition = movingCameraTransform.position;
        float prevDelta = 0;

        // Both orbits are stopped for the move and stay off afterward until enableOrbit or another
        // step turns them on again.
        control.earthSystem.GetComponent<Modified_Orbit>().enabled = false;
        control.moonSystem.GetComponent<Modified_Orbit>().enabled = false;
        if (!isGoToSolarView)
        {
            
            while (true)
            {
                // The loop ends when dontDragTouch is false, or when the camera reaches the
                // target.
                if (dontDragTouch == false)
                {
                    break;
                }
                // In this branch a two-finger touch moves nothing; it only clears dontDragTouch,
                // which ends the loop on the next frame.
                if (Input.touchCount == 2)
                {
                    Touch touchZero = Input.GetTouch(0);
                    Touch touchOne = Input.GetTouch(1);
                    Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
                    Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

                    float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
                    float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

                    float deltaMagnitudeDifference = -prevTouchDeltaMag + touchDeltaMag;
                    dontDragTouch = false;
                }
                // Holding A advances t by deltaTime times 0.2, clamped to 1, and places the camera
                // on the straight line from its start.
                if (Input.GetKey("a"))
                {
                    t += Time.deltaTime * cameraMovingSpeed;
                    t = Mathf.Clamp01(t);

                    movingCameraTransform.position = Vector3.Lerp(startPosition, targetPosition, t);
                }
                if (movingCameraTransform.position == targetPosition)
                {
                    break;
                }
                yield return new WaitForEndOfFrame();
            }
        }
        else if (isGoToSolarView == true)
        {
            while (true)
            {
                if (dontDragTouch == false)
                {
                    break;
                }
                if (Input.touchCount == 2)
                {
                    Touch touchZero = Input.GetTouch(0);
                    Touch touchOne = Input.GetTouch(1);
                    Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
                    Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

                    float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
                    float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

                    // Pinching in gives a positive value: fingers 100 px closer add 0.2 × 100 /
                    // 500 = 0.04 to t, moving the camera 4% of the way; spreading them moves it
                    // back, and t stays clamped to 0..1.
                    float deltaMagnitudeDifference = prevTouchDeltaMag - touchDeltaMag;
                    t += cameraMovingSpeed * (deltaMagnitudeDifference / 500);
                    t = Mathf.Clamp01(t);
                    movingCameraTransform.position = Vector3.Lerp(startPosition, targetPosition, t);
                }

                if (Input.GetKey("a"))
                {
                    t += Time.deltaTime * cameraMovingSpeed;
                    t = Mathf.Clamp01(t);

                    movingCameraTransform.position = Vector3.Lerp(startPosition, targetPosition, t);
                }
                // Lerp at t = 1 returns the target itself, so this check passes once t clamps to
                // 1.
                if (movingCameraTransform.position == targetPosition)
                {
                    break;
                }
                yield return new WaitForEndOfFrame();
            }
        }


        yield return 0;

    }

    public IEnumerator introductionTouchDetection()
    {
        GameManager.instance.init();
        yield return new WaitForSeconds(.5f);
        finalScriptOff();
        while (true)
        {
            // A click counts only after FinishInitialLabel, and is ray-cast through uiCamera.
            if (Input.GetMouseButtonDown(0) && isActiveInitialBool)
            {
                Ray ray = uiCamera.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit))
                {
                    string targetName = hit.collider.name;

                    // Hits on these named buttons are only logged and the loop keeps waiting; a
                    // hit on any other collider, or no hit at all, starts the black panel fade and
                    // ends the intro.
                    if (targetName == "homeButton" || targetName == "returnButton" || targetName == "menuButton"
                        || targetName == "CloseBtn" || targetName == "closeButton (1)" || targetName == "black")
                    {
                        print(targetName);
                    }
                    else
                    {
                        print("return : " + targetName);
                        planetAndCameraControl.instance.blackBackgroundPanel.GetComponent<TweenAlpha>().enabled = true;
                        break;
                    }
                }
                else
                {
                    print("break : " + name);
                    planetAndCameraControl.instance.blackBackgroundPanel.GetComponent<TweenAlpha>().enabled = true;
                    break;
                }
            }
            // Yielding 0 waits one frame, so the click check runs once per frame.
            yield return 0;
        }

        yield return 0;
    }
    public void enableOrbit()
    {
        planetAndCameraControl.instance.earthSystem.GetComponent<Modified_Orbit>().enabled = true;
        planetAndCameraControl.instance.moonSystem.GetComponent<Modified_Orbit>().enabled = true;
    }
    public IEnumerator scriptOn()
    {
        // Fades the shared script panel in over 0.5 seconds; the coroutine yields only one frame
        // and does not wait for the fade.
        TweenAlpha scriptTweenAlpha = planetAndCameraControl.instance.script.GetComponent<TweenAlpha>();
        scriptTweenAlpha.from = 0.01f;
        scriptTweenAlpha.to = 1.0f;
        scriptTweenAlpha.duration = 0.5f;
        scriptTweenAlpha.ResetToBeginning();
        scriptTweenAlpha.PlayForward();

        yield return 0;
    }
    public void arrow_EarthSystem_On()
    {
        planetAndCameraControl.instance.arrowSprite_earthSystem.GetComponent<TweenAlpha>().enabled = true;
        planetAndCameraControl.instance.arrowSprite_earthSystem.GetComponent<TweenScale>().enabled = true;
        planetAndCameraControl.instance.arrowLabel_earthSystem.GetComponent<TweenAlpha>().enabled = true;
        planetAndCameraControl.instance.arrowLabel_earthSystem.GetComponent<TweenScale>().enabled = true;
    }
    public void circle_EarthSystem_On()
    {
        planetAndCameraControl.instance.circleSprite_earthSystem_green.GetComponent<TweenAlpha>().enabled = true;
        planetAndCameraControl.instance.circleSprite_earthSystem_green.GetComponent<TweenScale>().enabled = true;
        planetAndCameraControl.instance.circleSprite_earthSystem_white.GetComponent<TweenAlpha>().enabled = true;
        planetAndCameraControl.instance.circleSprite_earthSystem_white.GetComponent<TweenScale>().enabled = true;
    }

    //드래그를 유도
    public void ShowTouchIcon(int stateIndex)
    {

        // States 2 and 3 set time to -1, so no icon is shown and the novel unlocks at once; state
        // 6 waits 3 s, and every other state waits 0.5 s before ShowIcon.
        switch (stateIndex)
        {
            case 2: time = -1;
                break;
            case 3: time = -1;
                break;
            case 6: time = 3;
                break;
            default:
                time = .5f;
                break;
        }
        if (time > 0)
        {
            StartCoroutine(ShowIcon());
        }
        else
        {
            visualNovelUI.UnLock();
        }


    }
    public void Recovery()
    {
        novelTA.enabled = false;
        // Both hint sprites are stopped and made invisible, while tutorial2 is stopped but left
        // fully opaque.
        novelTA.GetComponent<UISprite>().alpha = 0;
        novelFinger.enabled = false;
        novelFinger.GetComponent<UISprite>().alpha = 0;
        tutorial2.enabled = false;
        tutorial2.GetComponent<UISprite>().alpha = 1;
    }
    public void SpeedUp()
    {
        // Cycles both orbit controllers through 1, 2, 5, 10 and back to 1, keyed on the first
        // one's time; any other value leaves the speed unchanged. Needs at least two entries.
        if (orbitControl[0].time == 1)
        {
            orbitControl[0].time = 2; orbitControl[1].time = 2;
            speedLabel.text = "X 2";
        }
        else if (orbitControl[0].time == 2)
        {
            orbitControl[0].time = 5; orbitControl[1].time = 5;
            speedLabel.text = "X 5";
        }
        else if (orbitControl[0].time == 5)
        {
            orbitControl[0].time = 10; orbitControl[1].time = 10;
            speedLabel.text = "X 10";
        }
        else if (orbitControl[0].time == 10)
        {
            orbitControl[0].time = 1; orbitControl[1].time = 1;
            speedLabel.text = "X 1";
        }
    }
    IEnumerator ShowIcon()
    {
        // Waits the delay chosen in ShowTouchIcon, then replays the finger tutorial from its start
        // and unlocks the novel.
        yield return new WaitForSeconds(time);
        tutorial2.ResetToBeginning();
        tutorial2.PlayForward();
        visualNovelUI.UnLock();
        tutorial2.enabled = true;
    }
}

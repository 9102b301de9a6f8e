/*
 * Moves a camera between preset viewpoints of an earth-moon scene and pauses the Modified_Orbit
 * motion while it travels. Start caches FlotingUI and launches a loop that polls keys every frame:
 * d returns to the solar view and e goes to the moon view. The public goToTheEarthSystem moves to
 * the earth-system view. Each move waits on cameraMove, and the d and earth-system moves also fade
 * the circle UI through UIcontrol_circleAndLabel.
 */
using System.Collections;
using UnityEngine;

public class changeSolarView : MonoBehaviour {

    int whichView;

    public GameObject movingCamera;
    public GameObject solarSystemCamera;
    public GameObject earthSystemCamera;
    public GameObject sunCamera;
    public GameObject earthCamera;
    public GameObject moonCamera;
    public float cameraMovingSpeed;

    public GameObject moonSystem;
    public GameObject earthSystem;

    public GameObject flotingUI_GameObject;
    FlotingUI flotingUI;
    public TweenAlpha circleUI;
    public TweenAlpha circleLabelUI;
    // Use this for initialization
    IEnumerator Start() {
        flotingUI =  flotingUI_GameObject.GetComponent<FlotingUI>();
        StartCoroutine(UpdateCoroutine());
        yield return 0;
    }

    /// <summary>
    /// With true, the circle and label fade from their current alpha to 0, the circle over one
    /// second, and the circle stops spinning. With false, the circle replays from 0 to 1 over 2.5
    /// seconds and spins again, and the label is left as it is.
    /// </summary>
    private void UIcontrol_circleAndLabel(bool isSolarView) {
        if (isSolarView) {
            circleUI.SetStartToCurrentValue();
            circleUI.to = 0.0f;
            circleUI.duration = 1.0f;
            circleUI.enabled = true;

            circleUI.gameObject.GetComponent<TweenRotation>().enabled = false;

            circleLabelUI.style = UITweener.Style.Once;
            circleLabelUI.SetStartToCurrentValue();
            circleLabelUI.to = 0.0f;
            circleLabelUI.ResetToBeginning() ;
            circleLabelUI.PlayForward();

        }
        else if (!isSolarView){
            
            circleUI.from = 0.0f;
            circleUI.to = 1.0f;
            circleUI.duration = 2.5f;
            circleUI.ResetToBeginning();
            circleUI.PlayForward();
            circleUI.gameObject.GetComponent<TweenRotation>().enabled = true;
        }

    }


    /// <summary>
    /// Both orbits stop for the trip. On arrival only the moon system's orbit resumes, so the earth
    /// holds still in this view.
    /// </summary>
    public IEnumerator goToTheEarthSystem() {
        UIcontrol_circleAndLabel(true);
        earthSystem.GetComponent<Modified_Orbit>().enabled = false;
        moonSystem.GetComponent<Modified_Orbit>().enabled = false;
        StartCoroutine( flotingUI.changePlusVector(true) );
        yield return StartCoroutine(cameraMove(movingCamera.transform, earthSystemCamera.transform.position));
        earthSystem.GetComponent<Modified_Orbit>().enabled = false;
        moonSystem.GetComponent<Modified_Orbit>().enabled = true;
        yield return 0;
    }

    /// <summary>
    /// While a move is awaited the loop reads no keys, and d wins if both keys are held.
    /// </summary>
    IEnumerator UpdateCoroutine() {
        while (true) {
            if (Input.GetKey("d")) {
                UIcontrol_circleAndLabel(false);
                earthSystem.GetComponent<Modified_Orbit>().enabled = false;
                moonSystem.GetComponent<Modified_Orbit>().enabled = false;
                StartCoroutine(flotingUI.changePlusVector(false));
                yield return StartCoroutine(cameraMove(movingCamera.transform, solarSystemCamera.transform.position));
                // The orbits resume only once the camera has reached the solar view.
                earthSystem.GetComponent<Modified_Orbit>().enabled = true;
                moonSystem.GetComponent<Modified_Orbit>().enabled = true;
            }
            else if (Input.GetKey("e")) {
                earthSystem.GetComponent<Modified_Orbit>().enabled = false;
                moonSystem.GetComponent<Modified_Orbit>().enabled = false;

                yield return StartCoroutine(cameraMove(movingCamera.transform, moonCamera.transform.position));



                // In the moon view, both orbits stay stopped.
                earthSystem.GetComponent<Modified_Orbit>().enabled = false;
                moonSystem.GetComponent<Modified_Orbit>().enabled = false;
            }
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Eases the camera in by t cubed from its current position. Lerp clamps t, so once
    /// cameraMovingSpeed times the elapsed seconds passes 1, the camera lands on targetPosition and
    /// the approximate Vector3 == ends the loop.
    /// </summary>
    IEnumerator cameraMove(Transform movingCameraTransform, Vector3 targetPosition) {
        float t = 0.0f;

        while (true) {
            t += cameraMovingSpeed * Time.deltaTime;
            movingCameraTransform.position = Vector3.Lerp(movingCameraTransform.position, targetPosition, t * t * t );
            if (movingCameraTransform.position == targetPosition) break;

            yield return new WaitForEndOfFrame();
        }
        yield return 0;
    }


}

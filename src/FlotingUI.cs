/*
 * Keeps a UI marker drawn over a world-space target and lets a coroutine slide the marker's offset
 * between two presets. Start finds the camera that renders the target's layer and the camera that
 * renders this object's layer. LateUpdate converts the target position plus plusVector from world
 * space to viewport space with the first camera, then back to world space with the GUI camera, so
 * the marker follows the camera motion of that frame. changePlusVector rewrites plusVector, which
 * LateUpdate reads every frame.
 */
using System.Collections;
using UnityEngine;
public class FlotingUI : MonoBehaviour
{
    public GameObject target;

    public Camera worldCamera;
    public Camera guiCamera;
    Vector3 pos;


    public Vector3 plusVector;

    // + = 위 - = 아래
    private Vector3 targetPlusVector_InSolarSystem = new Vector3(0, 0, 40);
    private Vector3 targetPlusVector_InEarthSystem = new Vector3(0, 0, 1.15f);
    public float cameraMovingSpeed;
    // Use this for initialization
    void Start()
    {
        worldCamera = NGUITools.FindCameraForLayer(target.layer);
        guiCamera = NGUITools.FindCameraForLayer(this.gameObject.layer);

        if (name == "Arrow_EARTHSYSTEM")
            plusVector = targetPlusVector_InSolarSystem;
        else if (name == "Arrow_SUN")
            plusVector = new Vector3(0, 0, 50);
    }

    void LateUpdate()
    {
        pos = worldCamera.WorldToViewportPoint(target.transform.position + plusVector);
        pos = guiCamera.ViewportToWorldPoint(pos);
        // The depth is forced to 1, so the marker's distance in the GUI camera stays the same
        // however far away the target is.
        pos.Set(pos.x, pos.y, 1);
        transform.position = pos;
    }

    public IEnumerator changePlusVector(bool isSolarView)
    {
        float t = 0f;

        if (isSolarView == true)
        {
            while (true)
            {
                t += cameraMovingSpeed * Time.deltaTime;
                // t grows each frame and t cubed starts slowly, so the slide eases in; once t
                // reaches 1, Lerp returns the target exactly and the equality test ends the loop.
                // With cameraMovingSpeed 1 at 60 fps, that takes about 60 frames.
                plusVector = Vector3.Lerp(plusVector, targetPlusVector_InEarthSystem, t * t * t);

                if (plusVector == targetPlusVector_InEarthSystem)
                    break;

                yield return 0;
            }
        }
        else if (isSolarView == false)
        {
            while (true)
            {
                t += cameraMovingSpeed * Time.deltaTime;
                plusVector = Vector3.Lerp(plusVector, targetPlusVector_InSolarSystem, t * t * t);

                if (plusVector == targetPlusVector_InSolarSystem)
                    break;

                yield return 0;
            }
        }
        yield return 0;
    }
}

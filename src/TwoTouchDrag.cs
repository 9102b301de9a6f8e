/*
 * After Reset arms it, waits for the first frame with two or more touches. It then asks go to
 * switch to the earth-system view, or to the solar-system view once SwitchOn has run. It hides the
 * matching tutorial and disables itself. isHandled makes each arming fire at most once.
 */
using UnityEngine;

public class TwoTouchDrag : MonoBehaviour
{
    public visualNovelFunction_scene_1 scene;

    public GameObject go; // 객체를 받아옴
    private bool isHandled = true;
    private bool isEarth = true;
    public void Reset()
    {
        isHandled = false;
    }

    public void SwitchOn()
    {
        isEarth = false;
    }

    void Update()
    {
        if (isHandled)
            return;

        if (Input.touchCount > 1)
        {
            isHandled = true;

            if (isEarth)
            {
                go.SendMessage("goToTheEarthSystemView", SendMessageOptions.DontRequireReceiver);
                scene.HideEnlargeTutorial();
            }
            else
            {
                go.SendMessage("goToTheSolarSystemView", SendMessageOptions.DontRequireReceiver);
                scene.HideReduceTutorial();
            }

            this.enabled = false;
        }
    }
}

using System.Collections;
using UnityEngine;

/// <summary>
/// Holds scene 1's bodies and story sprites, and brings the camera back to the solar-system view.
/// </summary>
public class planetAndCameraControl : MonoBehaviour
{
    public GameObject earthSystem;
    public GameObject moonSystem;
    public GameObject blackBackgroundPanel;
    public GameObject script;
    public GameObject arrowSprite_earthSystem;
    public GameObject arrowLabel_earthSystem;
    public GameObject circleSprite_earthSystem_green;
    public GameObject circleSprite_earthSystem_white;

    public Transform movingCamera;
    public Transform solarSystemView;
    public float cameraMovingSpeed = 1f;

    static planetAndCameraControl _instance;
    public static planetAndCameraControl instance
    {
        get { return _instance; }
        set { _instance = value; }
    }

    void Awake()
    {
        _instance = this;
    }

    /// <summary>
    /// Eases the camera to the solar-system view with the cubed factor the other camera moves use;
    /// Lerp clamps once the factor passes 1, so the camera ends exactly there.
    /// </summary>
    public IEnumerator goToTheSolarSystemView()
    {
        float t = 0f;
        while (movingCamera.position != solarSystemView.position)
        {
            t += cameraMovingSpeed * Time.deltaTime;
            movingCamera.position = Vector3.Lerp(movingCamera.position, solarSystemView.position, t * t * t);
            yield return new WaitForEndOfFrame();
        }
    }
}

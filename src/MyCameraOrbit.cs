using UnityEngine;

/// <summary>
/// Orbits the camera around its target while the pointer is dragged: sideways turns it about the
/// target, up and down tilts it within the limits.
/// </summary>
public class MyCameraOrbit : MonoBehaviour
{
    public Transform target;
    public float distance = 16f;
    public float xSpeed = 0.2f;
    public float ySpeed = 0.2f;
    public float yMinLimit = -80f;
    public float yMaxLimit = 80f;

    float x;
    float y;
    bool isDisabled;
    Vector3 lastMouse;

    void OnEnable()
    {
        setState();
    }

    void LateUpdate()
    {
        if (isDisabled || !Input.GetMouseButton(0))
        {
            lastMouse = Input.mousePosition;
            return;
        }

        if (Input.GetMouseButtonDown(0))
            lastMouse = Input.mousePosition;
        Vector3 delta = Input.mousePosition - lastMouse;
        lastMouse = Input.mousePosition;
        x += delta.x * xSpeed;
        y = Mathf.Clamp(y - delta.y * ySpeed, yMinLimit, yMaxLimit);
        Place(0f);
    }

    /// <summary>
    /// Turns the camera to these angles around its target.
    /// </summary>
    public void RotateTo(float xAngle, float yAngle, float zAngle)
    {
        y = xAngle;
        x = yAngle;
        Place(zAngle);
    }

    public void disAble()
    {
        isDisabled = true;
    }

    public void enAble()
    {
        isDisabled = false;
    }

    /// <summary>
    /// Takes the angles and distance from where the camera is now.
    /// </summary>
    public void setState()
    {
        Vector3 angles = transform.eulerAngles;
        x = angles.y;
        y = angles.x > 180f ? angles.x - 360f : angles.x;
        distance = Vector3.Distance(transform.position, target.position);
    }

    void Place(float roll)
    {
        Quaternion rotation = Quaternion.Euler(y, x, roll);
        transform.rotation = rotation;
        transform.position = target.position + rotation * new Vector3(0f, 0f, -distance);
    }
}

/*
 * After other updates each frame, aims the moon at the earth and puts this camera at 0.9 × earth's
 * position, facing it.
 */
using UnityEngine;

/**
 * 장난감처럼 돌리는 달 카메라
 */
public class toyMooncam : MonoBehaviour {
    public Transform earth;
    public Transform moon;

    private Vector3 dVector;

    private void LateUpdate()
    {
        moon.LookAt(earth);
        transform.position = earth.position * 0.9f;
        transform.LookAt(earth);
    }
}

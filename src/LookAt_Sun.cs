/*
 * Keeps this object facing away from the Sun, toward the Sun's Start position mirrored through
 * itself.
 */
using UnityEngine;

public class LookAt_Sun : MonoBehaviour {

	public GameObject Sun;
	Vector3 SunPosition;
	Vector3 LookPosition;
	void Start () {
		SunPosition = Sun.transform.position;
		LookPosition = -SunPosition + transform.position+transform.position;
	}
	
	void Update () {
		transform.LookAt (LookPosition);
	}
}

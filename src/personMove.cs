/*
 * Places a point on a circle around a transform, using its localScale.x as radius; the Unity
 * callbacks and the coroutine do nothing.
 */
using UnityEngine;
using System.Collections;

//-----------------------------------
public class personMove : MonoBehaviour 
{
	public GameObject	earth;
	public GameObject	person;

	void Start () {
	
	}
	
	void Update () {
	
	}

	IEnumerator positionTouchHandling()
	{
		yield return 0;
	}

	Vector3 moveAroundCircleObejct(Transform targetCircleTransform, float theta)
	{
		Vector3 targetPosition = new Vector3 ();

		float radius = targetCircleTransform.localScale.x;

		Vector3 origin = targetCircleTransform.position;
		// theta is in radians from +x in the XY plane; 0 lands one radius right of the centre.
		Vector3 relative = new Vector3 (radius * Mathf.Cos (theta), radius * Mathf.Sin (theta), 0);

		targetPosition = origin + relative;

		return targetPosition;
	}

}

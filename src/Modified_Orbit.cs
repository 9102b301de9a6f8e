/*
 * Moves this object each frame along a circle around centerObject and follows the center as it
 * moves. The angle pi grows by deltaTime/(period/6), so with period 6 it gains one radian per
 * second and a lap takes about 6.28 seconds. slope tilts the circle: the cosine part is split
 * between x and y by the slope angle, and the sine part goes into z. tiltOrbit sets isTilting,
 * which stops Update while a coroutine raises slope to 12 degrees with the object held at pi = π.
 */
using UnityEngine;
using System.Collections;

public class Modified_Orbit : MonoBehaviour {
	public float slope;
	public GameObject centerObject;
	private Vector3 centerPosition;
	private Transform centerTransform;
	private float radius;
	private Vector3 newPosition;
	private float cos_theta, sin_theta, cos_pi, sin_pi;
	public float pi, theta;
	private bool isTilting, onSlow;
	public float period;
	public bool isRewinding;

	// Use this for initialization
	void Start () {
		centerTransform = centerObject.transform;
		centerPosition = centerTransform.position;

		// Objects whose name contains Moon use radius 4; any other object keeps its starting
		// distance from the center.
		if(gameObject.name.Contains("Moon"))
			radius = 4f;
		else
		{
			radius = (centerPosition - transform.position).magnitude;
		}

		cos_theta = Mathf.Cos(slope * 3.141592f / 180);
		sin_theta = Mathf.Sin(slope * 3.141592f / 180);
	}
	
	// Update is called once per frame
	void Update () {
		if (!isTilting)
		{
			// While rewinding, the angle holds still, but the position still tracks the moving
			// center.
			if (!isRewinding)
			{
				pi += Time.deltaTime / (period / 6f);
			}
			if (pi > 2 * Mathf.PI)
			{
				pi -= 2 * Mathf.PI;
			}
			cos_pi = Mathf.Cos(pi);
			sin_pi = Mathf.Sin(pi);
			centerPosition = centerTransform.position;
			newPosition.Set(centerPosition.x + radius * cos_pi * cos_theta, centerPosition.y + radius * cos_pi * sin_theta, centerPosition.z + radius * sin_pi);
			transform.position = newPosition;
		}
	}

	public void tiltOrbit()
	{
		isTilting = true;
		StartCoroutine("tilting");
	}

	IEnumerator tilting()
	{
		pi = Mathf.PI;
		cos_pi = Mathf.Cos(pi);
		sin_pi = Mathf.Sin(pi);

		// From slope 0, steps of 0.12 every 0.02 seconds take at least two seconds, and Min makes
		// the last step land exactly on 12.
		while (slope < 12)
		{
			slope = Mathf.Min(slope + 0.12f, 12f);
			cos_theta = Mathf.Cos(slope * 3.141592f / 180);
			sin_theta = Mathf.Sin(slope * 3.141592f / 180);
			centerPosition = centerTransform.position;
			newPosition.Set(centerPosition.x + radius * cos_pi * cos_theta, centerPosition.y + radius * cos_pi * sin_theta, centerPosition.z + radius * sin_pi);
			transform.position = newPosition;
			yield return new WaitForSeconds(0.02f);
		}
		slope = 12f;
		yield return new WaitForSeconds(0.5f);

		isTilting = false;
	}

	IEnumerator SlowOrbit()
	{
		while (period < 8f)
		{
			period += 0.7f;
			yield return new WaitForSeconds(0.02f);
		}
		period = 8f;
		yield return new WaitForSeconds(0.1f);
		while (period > 4f)
		{
			period -= 0.7f;
			yield return new WaitForSeconds(0.02f);
		}
		period = 4f;
		onSlow = false;
	}
}

using UnityEngine;
using System.Collections;

/// <summary>
/// Moves this object around the centre object on a circle tilted by slope degrees, animating the
/// angle pi toward TargetAngle or back to StartAngle. Start must run first, because it fixes the
/// centre, takes the radius from the current distance and sets pi from StartAngle. Both directions
/// read and write the shared pi, so a reverse run begins wherever the forward run stopped.
/// </summary>
public class Orbit_particularAngle : MonoBehaviour {

	private float angleToRadian = Mathf.PI / 180;
	public float slope;

	public GameObject centerObject;
	private Vector3 centerPosition;
	private Transform centerTransform;
	public float radius;

	private Vector3 newPosition;

	private float cos_theta;
	private float sin_theta;
	private float cos_pi;
	private float sin_pi;

	// 現時点でのtheta
	public float StartAngle;
	private float pi;

	// 目標とするtheta
	public float TargetAngle;
	private float theta;

	// 何秒で周回するか
	public float period;
	private float speed;

	// Use this for initialization
	IEnumerator Start () {
		centerTransform = centerObject.transform;
		centerPosition = centerObject.transform.position;
		radius = (centerPosition - transform.position).magnitude;

		cos_theta = Mathf.Cos(slope * angleToRadian);
		sin_theta = Mathf.Sin(slope * angleToRadian);
		// 速度　1/秒
		speed = 1 / period;
		pi = StartAngle * angleToRadian;
		yield return 0;
	}
	
	public IEnumerator UpdateCoroutine (bool isReverse) {
		if (isReverse == false) {

			float t = 0;
			float startPi = pi;
			float targetRadian = TargetAngle * angleToRadian;
			while (true) {
				// With period 2, speed is 0.5, so t grows by 3 per second and reaches 1 in about a
				// third of a second; Lerp clamps t at 1, so pi lands exactly on the target.
				t += Time.deltaTime * speed * 6f;
				pi = Mathf.Lerp (startPi, targetRadian, t);
				cos_pi = Mathf.Cos(pi);
				sin_pi = Mathf.Sin(pi);

				// Slope tilts the plane of the circle: with slope 0 this gives x = cx + r cos pi,
				// y = cy and z = cz + r sin pi.
				newPosition.Set(
					centerPosition.x + radius * cos_pi * cos_theta, 
					centerPosition.y + radius * cos_pi * sin_theta,
					centerPosition.z + radius * sin_pi
				);

				transform.position = newPosition;
				// Stops once the body is placed within 0.00001 rad of the target, or past it; this
				// assumes TargetAngle is larger than StartAngle.
				if (-pi + TargetAngle * angleToRadian < 0.00001f) {
					break;
				}
				yield return 0;
			}
			yield return 0;
		} else if (isReverse == true) {
			float startPi = pi;
			float t = 0;
			float targetRadian = StartAngle * angleToRadian;
			while (true) {
				// The factor 50 makes the return roughly eight times faster than the forward move.
				t += Time.deltaTime * speed * 50;
				pi = Mathf.Lerp (startPi, targetRadian, t);
				cos_pi = Mathf.Cos (pi);
				sin_pi = Mathf.Sin (pi);

				newPosition.Set (
					centerPosition.x + radius * cos_pi * cos_theta, 
					centerPosition.y + radius * cos_pi * sin_theta,
					centerPosition.z + radius * sin_pi
				);

				transform.position = newPosition;
				// Mirrors the forward check: ends once the body is placed at StartAngle or
				// below.
				if (pi - StartAngle * angleToRadian < 0.00001f) {
					break;
				}
				yield return 0;
			}
			yield return 0;

		}
	}
}

/*
 * Maps two NGUI scrollbars onto scene positions, acting only on frames where a bar's value differs
 * from the last frame. The vertical bar walks the person around the earth on a circle of radius
 * 1.333 and tilts the girl; the horizontal bar slides the moon along x over 0.33394 units from its
 * starting x.
 */
using UnityEngine;

//-----------------------------------
public class moveManager : MonoBehaviour 
{
	public GameObject	moon;
	public GameObject	earth;
	public GameObject	person;
	GameObject	sunCamera;

	public UIScrollBar	scrollHorizontal;
	public UIScrollBar	scrollVertical;

	public GameObject	girl;

	float	pi = 3.1415926f;
	float	addValue = 0.016f;

	float	beforeScrollVerticalValue;
	float 	beforeScrollHorizontalValue;

	float	moonPositionMin;
	float	moonPositionMax;

	float	radius;
	float	y;
	float	z;

	void Start () 
	{
		moonPositionMax = moon.transform.position.x + 0.33394f;
		moonPositionMin = moon.transform.position.x;
		radius = 1.333f;
		person.transform.position = moveAroundCircleObejct (earth.transform, pi/2);
		moon.transform.position = new Vector3 (moonPositionMin, 0, 0);
		beforeScrollVerticalValue = scrollVertical.value;
		beforeScrollHorizontalValue = scrollHorizontal.value;
	}
	
	void Update () 
	{
		if(scrollVertical.value != beforeScrollVerticalValue)
		{
			// Values 0 to 1 map to angles π/2 to 3π/2, the left half-circle from top to bottom;
			// 0.5 gives π, straight left of the earth.
			person.transform.position = moveAroundCircleObejct (earth.transform, pi/2 + pi*scrollVertical.value);
			// z is set inside moveAroundCircleObejct, so that call must come first.
			girl.transform.localRotation = Quaternion.Euler(new Vector3(z, -90, 0));
		}


		if(scrollHorizontal.value != beforeScrollHorizontalValue)
		{
			moon.transform.position = moveOfMoon (scrollHorizontal.value);
		}

		beforeScrollHorizontalValue = scrollHorizontal.value;
		beforeScrollVerticalValue = scrollVertical.value;
	}

	//move around circle    ex) circle:earth
	Vector3 moveAroundCircleObejct (Transform targetCircleTransform, float theta)
	{
		Vector3 targetPosition = new Vector3 ();

		Vector3 origin = targetCircleTransform.position;
		Vector3 relative = new Vector3 (radius * Mathf.Cos (theta), radius * Mathf.Sin (theta), 0);

		targetPosition = origin + relative;

		y = targetPosition.y;
		// Tilt comes from the absolute height: y=1.333 gives 90 − 83.3 ≈ 6.7 degrees.
		z = 90 - y / addValue;
		return targetPosition;
	}

	Vector3	moveOfMoon(float t)
	{
		Vector3 targetPosition = new Vector3 ();

		// Linear: t=0 gives the starting x, t=1 gives it plus 0.33394.
		targetPosition = new Vector3 (moonPositionMin + t * (moonPositionMax - moonPositionMin), 0, 0);
		return targetPosition;
	}
}

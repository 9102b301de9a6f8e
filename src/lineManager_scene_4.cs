/*
 * Draws and animates Vectrosity lines for a sun, moon and person: two umbra lines and two crossing
 * penumbra lines from the sun past the moon, and two sight lines from the person toward the sun's
 * edges. drawAllLines, planetLineOn and personLineOn create the lines, each growing from its start
 * point through pointMove; the polling coroutines then redraw endpoints whenever the moon or
 * person moved since the last frame. Every endpoint is clipped by a raycast in
 * colliderPointReturn. The _Update methods and colorLineLerp only edit existing VectorLine fields,
 * so the matching creation method must run first.
 */
using UnityEngine;
using System.Collections;
using Vectrosity;

//------------------------------------------


public class lineManager_scene_4 : MonoBehaviour
{
	public GameObject sun;
	public GameObject moon;
	public GameObject earth;
	public GameObject person;
	public Material lineMaterial;


	/// <summary>
	/// Components are 0–255 values scaled to Unity's 0–1 range; alpha starts at 1 and colorLineLerp
	/// fades it in from 0.
	/// </summary>
	Color	sunLightColor_Umbra = new Color (0, 128.0f/255.0f, 64.0f/255.0f);
	Color	sunLightColor_Penumbra = new Color (0, 128.0f/255.0f, 255.0f/255.0f);
	Color	personFOVColor = Color.red;

	//line variables ---------------
	VectorLine vectorLine_SM_UP;
	VectorLine vectorLine_SM_DOWN;

	/// <summary>
	/// points_SM holds the six points from calculateLinePoint; points_SP holds the two sun edge
	/// points the person lines aim at and is allocated only in drawAllLines.
	/// </summary>
	Vector3[] points_SM;
	Vector3[] points_SP;

	VectorLine vectorLine;
	VectorLine vectorLine2;

	VectorLine vectorLine_cross;
	VectorLine vectorLine_cross2;

	VectorLine vectorLine_person;
	VectorLine vectorLine_person2;

	/// <summary>
	/// Positions seen on the previous frame; the polling loops compare against them so lines are
	/// redrawn only after movement.
	/// </summary>
	Vector3 moon_before_position;
	Vector3 person_before_position;

	float textureScale;
	float lineWidth = 5f;

	//------------------------------

	void Start()
	{
	}

	void Update()
	{
	}


	/// <summary>
	/// Fades all six lines from transparent to opaque over about one second: t grows by deltaTime
	/// each frame, Lerp clamps above 1, and the loop ends once t passes 1, so the last frame shows
	/// full alpha.
	/// </summary>
	public IEnumerator colorLineLerp()
	{
		float t = 0.0f;
		Color vectorLineA0 = new Color (sunLightColor_Umbra.r, sunLightColor_Umbra.g, sunLightColor_Umbra.b, 0.0f);
		Color vectorLineA1 = new Color (sunLightColor_Umbra.r, sunLightColor_Umbra.g, sunLightColor_Umbra.b, 1.0f);

		Color vectorLineCrossA0 = new Color (sunLightColor_Penumbra.r, sunLightColor_Penumbra.g, sunLightColor_Penumbra.b, 0.0f);
		Color vectorLineCrossA1 = new Color (sunLightColor_Penumbra.r, sunLightColor_Penumbra.g, sunLightColor_Penumbra.b, 1.0f);

		Color vectorLinePersonA0 = new Color (personFOVColor.r, personFOVColor.g, personFOVColor.b, 0.0f);
		Color vectorLinePersonA1 = new Color (personFOVColor.r, personFOVColor.g, personFOVColor.b, 1.0f);

		while (true) 
		{
			t += Time.deltaTime * 1.0f ;

			vectorLine.color = Color.Lerp(vectorLineA0, vectorLineA1, t);
			vectorLine2.color = Color.Lerp(vectorLineA0, vectorLineA1, t);

			vectorLine_cross.color = Color.Lerp(vectorLineCrossA0, vectorLineCrossA1, t);
			vectorLine_cross2.color = Color.Lerp(vectorLineCrossA0, vectorLineCrossA1, t);

			vectorLine_person.color = Color.Lerp(vectorLinePersonA0, vectorLinePersonA1, t);
			vectorLine_person2.color = Color.Lerp(vectorLinePersonA0, vectorLinePersonA1, t);

			if(t > 1.0f)
				break;
			
			yield return 0;
		}

		yield return 0;
	}

	/// <summary>
	/// Records current positions, creates all six lines, then polls every frame and never ends by
	/// itself.
	/// </summary>
	public IEnumerator drawAllLines()
	{
		moon_before_position = moon.transform.position;
		person_before_position = person.transform.position;
		points_SM = new Vector3[6];
		points_SP = new Vector3[2];

		points_SM = calculateLinePoint (sun.transform, moon.transform);
		drawLines (points_SM);
		drawCrossLines (points_SM);

		drawLineOfPerson (person.transform, sun.transform);

		// GameObject.Find returns null when no active object has this name, so this line throws
		// unless VectorCanvas3D exists by now.
		GameObject.Find ("VectorCanvas3D").layer = LayerMask.NameToLayer ("line");

		while (true) 
		{
			// Endpoints are recomputed from scratch with no animation; positions are stored after
			// the check, so each move causes one redraw in the frame it is seen.
			if (moon.transform.position != moon_before_position || person.transform.position != person_before_position) 
			{
				points_SM = calculateLinePoint (sun.transform, moon.transform);

				drawCrossLines_Update (points_SM);
				drawLines_Update (points_SM);

				drawLineOfPerson_Update (person.transform, sun.transform);
			} 

			person_before_position = person.transform.position;
			moon_before_position = moon.transform.position;

			yield return 0;
		}

	}

	/// <summary>
	/// Hides or shows the person lines without recomputing points; both lines must exist.
	/// </summary>
	public void	personLineActive()
	{
		vectorLine_person.active = true;
		vectorLine_person2.active = true;
	}

	public void	personLineInactive()
	{
		vectorLine_person.active = false;
		vectorLine_person2.active = false;
	}

	public void	personLineOn()
	{
		drawLineOfPerson (person.transform, sun.transform);

		GameObject.Find ("VectorCanvas3D").layer = LayerMask.NameToLayer ("line");
	}

	/// <summary>
	/// Shares the before-position fields with the other polling loops; if two run at once, the
	/// first to run in a frame stores the new position and the other sees no change.
	/// </summary>
	public IEnumerator personPositionCheck()
	{
		while (true) 
		{
			if (person.transform.position != person_before_position) 
			{
				drawLineOfPerson_Update (person.transform, sun.transform);
			} 
		
			person_before_position = person.transform.position;

			yield return 0;
		}
	}

	public IEnumerator combinationPositionCheck()
	{
		while (true) 
		{
			if (moon.transform.position != moon_before_position || person.transform.position != person_before_position) 
			{
				points_SM = calculateLinePoint (sun.transform, moon.transform);

				drawCrossLines_Update (points_SM);
				drawLines_Update (points_SM);

				drawLineOfPerson_Update (person.transform, sun.transform);
			} 

			moon_before_position = moon.transform.position;
			person_before_position = person.transform.position;

			yield return 0;
		}
	}

	public void	planetLineOn()
	{
		points_SM = calculateLinePoint (sun.transform, moon.transform);
		drawLines (points_SM);
		drawCrossLines (points_SM);
	}


	/// <summary>
	/// Casts a ray from pointA through pointB and returns the first hit; "planet" rays pass through
	/// the moon layer, "person" rays pass through the sun and earth layers, and any other type hits
	/// only layer 0. On a miss the line runs 70% beyond pointB: A=(0,0,0), B=(10,0,0) gives
	/// (17,0,0).
	/// </summary>
	Vector3 colliderPointReturn(Vector3 pointA, Vector3 pointB, string lineType)
	{
		Ray posRay = new Ray (pointA, pointB - pointA);
		RaycastHit posHit = new RaycastHit ();

		int layerMask;

		if (lineType == "planet") {
			layerMask = ~(1 << LayerMask.NameToLayer ("moon"));
		} else if (lineType == "person")
			layerMask = ~((1 << LayerMask.NameToLayer ("sun")) | (1 << LayerMask.NameToLayer ("earth")));
		else
			layerMask = 1;

		if (Physics.Raycast (posRay, out posHit, Mathf.Infinity, layerMask))
			return posHit.point;
		else {
			return pointB + (pointB - pointA) * 0.7f;
		}
	}

	/// <summary>
	/// Grows a line by moving only points3[1] from startPoint to targetPoint; person lines take 3
	/// seconds, all others 2. Lerp clamps t at 1 and then returns targetPoint exactly, which ends
	/// the loop.
	/// </summary>
	IEnumerator pointMove(VectorLine vectorLine, Vector3 startPoint, Vector3 targetPoint)
	{
		float	t = 0.0f;
		float	duration;

		if (vectorLine.name == "personLine" || vectorLine.name == "personLine2")
			duration = 3.0f;
		else
			duration = 2.0f;

		while (true) 
		{
			t += Time.deltaTime / duration;
	
			vectorLine.points3 [1] = Vector3.Lerp (startPoint , targetPoint, t);

			if(vectorLine.points3[1] == targetPoint)
				break;

			yield return 0;
		}

		yield return 0;
	}

	/// <summary>
	/// Creates the two umbra lines from sun points 0 and 1 aimed at points 4 and 5; each starts
	/// with both ends on its start point so pointMove can grow it.
	/// </summary>
	void drawLines(Vector3[] points)
	{
		Vector3[] 	line = new Vector3[2];
		Vector3	startPoint = new Vector3();
		Vector3 	targetPoint = new Vector3 ();

		startPoint = points [0];
		targetPoint = colliderPointReturn (points [0], points [4], "planet");
	
		line [0] = points [0];
		line [1] = points [0];

		vectorLine = new VectorLine ("line", line, lineMaterial, lineWidth, LineType.Continuous);
		vectorLine.color = sunLightColor_Umbra;
		vectorLine.textureScale = textureScale;
		vectorLine.Draw3DAuto ();

		StartCoroutine (pointMove (vectorLine, startPoint, targetPoint));

		Vector3[] 	line2 = new Vector3[2];

		Vector3	startPoint2 = new Vector3();
		Vector3 	targetPoint2 = new Vector3 ();

		startPoint2 = points [1];
		targetPoint2 = colliderPointReturn (points [1], points [5], "planet");

		line2 [0] = points [1];
		line2 [1] = points [1];

		vectorLine2 = new VectorLine ("line2", line2, lineMaterial, lineWidth, LineType.Continuous);
		vectorLine2.color = sunLightColor_Umbra;
		vectorLine2.textureScale = textureScale;
		vectorLine2.Draw3DAuto ();

		StartCoroutine (pointMove (vectorLine2, startPoint2, targetPoint2));
	}

	/// <summary>
	/// Sets both ends directly with no animation; vectorLine and vectorLine2 must already exist
	/// from drawLines.
	/// </summary>
	void drawLines_Update(Vector3[] points)
	{
		Vector3[] 	line = new Vector3[2];

		line [0] = points [0];
		line [1] = colliderPointReturn (points [0], points [4], "planet");

		vectorLine.points3[0] = line [0];
		vectorLine.points3[1] = line [1];

		Vector3[] 	line2 = new Vector3[2];

		line2 [0] = points [1];
		line2 [1] = colliderPointReturn (points [1], points [5], "planet");

		vectorLine2.points3[0] = line2 [0];
		vectorLine2.points3[1] = line2 [1];
	}

	/// <summary>
	/// Penumbra lines cross between the spheres: sun point 0 goes to moon point 3 and sun point 1
	/// to moon point 2.
	/// </summary>
	void drawCrossLines(Vector3[] points)
	{
		Vector3[] 	line = new Vector3[2];
		Vector3	startPoint = new Vector3();
		Vector3 	targetPoint = new Vector3 ();

		startPoint = points [0];
		targetPoint = colliderPointReturn (points [0], points [3], "planet");

		line [0] = points [0];
		line [1] = points [0];

		vectorLine_cross = new VectorLine ("line", line, lineMaterial, lineWidth, LineType.Continuous);
		vectorLine_cross.color = sunLightColor_Penumbra;
		vectorLine_cross.textureScale = textureScale;
		vectorLine_cross.Draw3DAuto ();

		StartCoroutine (pointMove (vectorLine_cross, startPoint, targetPoint));

		Vector3[] 	line2 = new Vector3[2];

		Vector3	startPoint2 = new Vector3();
		Vector3 	targetPoint2 = new Vector3 ();

		startPoint2 = points [1];
		targetPoint2 = colliderPointReturn (points [1], points [2], "planet");

		line2 [0] = points [1];
		line2 [1] = points [1];

		vectorLine_cross2 = new VectorLine ("line2", line2, lineMaterial, lineWidth, LineType.Continuous);
		vectorLine_cross2.color = sunLightColor_Penumbra;
		vectorLine_cross2.textureScale = textureScale;
		vectorLine_cross2.Draw3DAuto ();

		StartCoroutine (pointMove (vectorLine_cross2, startPoint2, targetPoint2));
	}

	void drawCrossLines_Update(Vector3[] points)
	{
		Vector3[] 	line = new Vector3[2];

		line [0] = points [0];
		line [1] = colliderPointReturn (points [0], points [3], "planet");

		vectorLine_cross.points3[0] = line [0];
		vectorLine_cross.points3[1] = line [1];

		Vector3[] 	line2 = new Vector3[2];

		line2 [0] = points [1];
		line2 [1] = colliderPointReturn (points [1], points [2], "planet");

		vectorLine_cross2.points3[0] = line2 [0];
		vectorLine_cross2.points3[1] = line2 [1];
	}


	/// <summary>
	/// Returns six points in the XY plane, taking localScale.x as radius and B as lying along +x
	/// from A. distanceB0 is how far from A the inner crossing point lies, and one angle gives the
	/// points on both spheres. Example: rA=2, rB=1, distance 6 gives distanceB0=4 and angle 60°, so
	/// point 0 is A+(1, 1.73) and point 3 is B+(-0.5, -0.87), both on one line through A+(4,0).
	/// </summary>
	Vector3[] calculateLinePoint (Transform targetA, Transform targetB)
	{
		Vector3[] points = new Vector3[6];

		float	radiusA = targetA.localScale.x;
		float	radiusB = targetB.localScale.x;

		Vector3 	centerA = targetA.position;
		Vector3	centerB = targetB.position;

		float distanceAB = Vector3.Distance(centerA, centerB);
		float distanceB0 = radiusA * distanceAB / (radiusA + radiusB);

		// If the spheres overlap (distance below rA+rB) the ratio exceeds 1 and Acos yields NaN.
		float angle = Mathf.Acos(radiusA / distanceB0);

		points[0] = centerA + new Vector3 (radiusA * Mathf.Cos (angle), radiusA * Mathf.Sin (angle), 0);
		points[1] = centerA + new Vector3 (radiusA * Mathf.Cos (angle), -radiusA * Mathf.Sin (angle), 0);

		points[2] = centerB + new Vector3 (-radiusB * Mathf.Cos (angle), radiusB * Mathf.Sin (angle), 0);
		points[3] = centerB + new Vector3 (-radiusB * Mathf.Cos (angle), -radiusB * Mathf.Sin (angle), 0);

		// Points 4 and 5 mirror points 2 and 3 to the far side of B with the same angle.
		points[4] = centerB + new Vector3 (radiusB * Mathf.Cos (angle), radiusB * Mathf.Sin (angle), 0);
		points[5] = centerB + new Vector3 (radiusB * Mathf.Cos (angle), -radiusB * Mathf.Sin (angle), 0);

		return points;
	}

	/// <summary>
	/// Finds the two sun edge points seen from the person as if the person lay along +x from the
	/// sun, then creates two person lines that grow toward them over 3 seconds. Writes into
	/// points_SP, so drawAllLines must have allocated it.
	/// </summary>
	void drawLineOfPerson(Transform personTransform, Transform targetTransform)
	{
		float	targetRadius = targetTransform.localScale.x;
		float	distanceEA = (personTransform.position - targetTransform.position).magnitude;
		float	angleB = Mathf.Acos (targetRadius / distanceEA);

		points_SP [0] = targetTransform.position + new Vector3 (targetRadius * Mathf.Cos (angleB), targetRadius * Mathf.Sin (angleB));
		points_SP [1] = targetTransform.position + new Vector3 (targetRadius * Mathf.Cos (angleB), -targetRadius * Mathf.Sin (angleB));

		Vector3 startPoint = personTransform.position;
		// Length - 2 and Length - 1 are indices 0 and 1 of the two-element array.
		Vector3 targetPoint = colliderPointReturn (startPoint, points_SP [points_SP.Length - 2], "person");

		Vector3 startPoint2 = personTransform.position;
		Vector3 targetPoint2 = colliderPointReturn (startPoint2, points_SP [points_SP.Length - 1], "person");

		Vector3[] linePoints = new Vector3[2];

		linePoints [0] = personTransform.position;
		linePoints [1] = personTransform.position;

		vectorLine_person = new VectorLine ("personLine", linePoints, lineMaterial, lineWidth, LineType.Continuous);
		vectorLine_person.color = personFOVColor;
		StartCoroutine (pointMove (vectorLine_person, startPoint, targetPoint));
		vectorLine_person.textureScale = textureScale;
		vectorLine_person.Draw3DAuto ();

		Vector3[] linePoints2 = new Vector3[2];

		linePoints2 [0] = personTransform.position;
		linePoints2 [1] = personTransform.position;

		vectorLine_person2 = new VectorLine ("personLine2", linePoints2, lineMaterial, lineWidth, LineType.Continuous);
		vectorLine_person2.color = personFOVColor;
		StartCoroutine (pointMove (vectorLine_person2, startPoint2, targetPoint2));
		vectorLine_person2.textureScale = textureScale;
		vectorLine_person2.Draw3DAuto ();


	}

	/// <summary>
	/// Same edge points as drawLineOfPerson, but rotated by the person's real angle around the sun;
	/// both lines are then reset directly.
	/// </summary>
	void	drawLineOfPerson_Update(Transform personTransform, Transform targetTransform)
	{
		float	targetRadius = targetTransform.localScale.x;
		float	distanceEA = (personTransform.position - targetTransform.position).magnitude;
		float	angleB = Mathf.Acos (targetRadius / distanceEA);

		Vector3	xAxis = new Vector3 (distanceEA, 0, 0);
		// With the sun at the origin, xAxis minus the sun has length distanceEA along +x, so this
		// is the cosine of the person's angle from +x; a person at (0,5,0) gives 0 and an angleC
		// of 90°.
		float	angleC = Mathf.Acos (Vector3.Dot (xAxis - targetTransform.position, personTransform.position - targetTransform.position) 
			/ (distanceEA * distanceEA));

		Vector3 point1;
		Vector3 point2;

		// Acos only returns 0 to π, so the sign of the person's y picks the rotation direction to
		// reach angles below the x axis.
		if(personTransform.position.y >= 0)
		{
			point1 = rotateVector3 (targetTransform, new Vector3 (targetRadius * Mathf.Cos (angleB), targetRadius * Mathf.Sin (angleB)), angleC);
			point2 = rotateVector3 (targetTransform, new Vector3 (targetRadius * Mathf.Cos (angleB), -targetRadius * Mathf.Sin (angleB)), angleC);
		}
		else
		{
			point1 = rotateVector3 (targetTransform, new Vector3 (targetRadius * Mathf.Cos (angleB), targetRadius * Mathf.Sin (angleB)), -angleC);
			point2 = rotateVector3 (targetTransform, new Vector3 (targetRadius * Mathf.Cos (angleB), -targetRadius * Mathf.Sin (angleB)), -angleC);
		}

		points_SP [0] = targetTransform.position + point1;
		points_SP [1] = targetTransform.position + point2;

		//----use vectorline

		Vector3[] 	line = new Vector3[2];
		line [0] = personTransform.position;
		line [1] = colliderPointReturn (line [0], points_SP [0], "person");

		Vector3[] 	line2 = new Vector3[2];
		line2 [0] = personTransform.position;
		line2 [1] = colliderPointReturn (line2 [0], points_SP [1], "person");

		vectorLine_person.points3[0] = line [0];
		vectorLine_person.points3[1] = line [1];

		vectorLine_person2.points3[0] = line2 [0];
		vectorLine_person2.points3[1] = line2 [1];

	}
		
	//rotate vector3
	Vector3 rotateVector3(Transform originTransform , Vector3 targetVector, float pi)
	{
		// Rotates in the XY plane by pi radians after subtracting the origin's position, and drops
		// z; (1,0,0) with the origin at zero and pi = π/2 gives (0,1,0).
		float cos = Mathf.Cos (pi);
		float sin = Mathf.Sin (pi);

		targetVector -= originTransform.position;

		return new Vector3 (cos * targetVector.x - sin * targetVector.y, sin * targetVector.x + cos * targetVector.y, 0);
	}
}

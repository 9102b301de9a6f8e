/*
 * Draws a circle of orbitLineResolution points around Target and remakes it every frame so it
 * follows Target. The radius is 0.52 when the loaded scene's name contains 6 and 4 otherwise.
 */
using UnityEngine;
using System.Collections;
using Vectrosity;

public class Modified_line_Orbit_dynamic : MonoBehaviour {
	public GameObject Target;
	public Material LineMaterial;
	public VectorLine orbitLine;
	public float slope;
	public float radius;
	private Vector3 upVector;
	public int orbitLineResolution = 150;
	public float linewidth = 0.5f;
	
	void Awake()
	{
		orbitLine = new VectorLine("OrbitLine", new Vector3[orbitLineResolution], LineMaterial,  linewidth, LineType.Continuous);
		orbitLine.color = new Color(0.282f, 0.819f, 0.258f, 1f);
		if (Application.loadedLevelName.Contains("6"))
		{
			radius = 0.52f;
		}
		else
		{
			radius = 4f;
		}
		// upVector is the circle's normal: world up tipped slope degrees about z, which is
		// perpendicular to both axes Modified_Orbit uses for the same slope.
		upVector = new Vector3(-Mathf.Sin(slope * Mathf.PI / 180), Mathf.Cos(slope * Mathf.PI / 180), 0);
		orbitLine.Draw3DAuto();
	}
	// Use this for initialization
	void Start () 
	{
	   GameObject canvas = GameObject.Find("VectorCanvas3D").gameObject;
		canvas.layer = 11;
	}
	
	// Update is called once per frame
	void Update () 
	{
		orbitLine.MakeCircle(Target.transform.position, upVector, radius);
		orbitLine.Draw3DAuto();
	}

	public void tilting()
	{
		StartCoroutine("tilt");
	}


	/// <summary>
	/// Raises slope to 12 in the same steps as Modified_Orbit's tilting; Update picks up each new
	/// normal.
	/// </summary>
	IEnumerator tilt()
	{
		while (slope < 12)
		{
			slope = Mathf.Min(slope + 0.12f, 12f);
			upVector = new Vector3(-Mathf.Sin(slope * Mathf.PI / 180), Mathf.Cos(slope * Mathf.PI / 180), 0);
			yield return new WaitForSeconds(0.02f);
			orbitLine.Draw3D();
		}
		slope = 12f;
	}
}

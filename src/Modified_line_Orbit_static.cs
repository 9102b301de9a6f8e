/*
 * Draws a flat orange circle once, at Start, around Target and through this object's starting
 * position, with Vector3.up as its normal. Draw3DAuto is left to redraw it, so Update is empty.
 */
using UnityEngine;
using Vectrosity;

public class Modified_line_Orbit_static : MonoBehaviour {
	public GameObject Target;
	public Material LineMaterial;
	public VectorLine orbitLine;
	public float radius;
	public int orbitLineResolution = 150;
	public float linewidth = 0.5f;

	// Use this for initialization
	void Start () 
	{
		orbitLine = new VectorLine("OrbitLine", new Vector3[orbitLineResolution],LineMaterial,  linewidth, LineType.Continuous);
		orbitLine.color = new Color(1f, 0.17254902f, 0f, 1f);
		radius = Vector3.Distance(transform.position, Target.transform.position);
		orbitLine.MakeCircle(Target.transform.position, Vector3.up, radius);
		orbitLine.Draw3DAuto();
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}

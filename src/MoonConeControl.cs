using UnityEngine;

/// <summary>
/// Places this cone behind the moon along the earth's direction from the origin, at the offset
/// measured at Start, and copies the earth cone's rotation.
/// </summary>
public class MoonConeControl : MonoBehaviour {

	public Transform earthCone, moon, earth;
	private float factor;

	// Use this for initialization
	void Start () {
		// The difference in distance from the origin, not the distance between the two objects.
		factor = transform.position.magnitude - moon.position.magnitude;
	}
	
	// Update is called once per frame
	void Update () {
		transform.rotation = earthCone.rotation;
		transform.position = earth.position.normalized * factor + moon.transform.position;
	}
}

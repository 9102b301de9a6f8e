using UnityEngine;

/// <summary>
/// Keeps this object on the ray from the origin through target, at the distance ratio measured at
/// Start.
/// </summary>
public class ConeControl : MonoBehaviour {

	private float dFactor;
	public Transform target;

	// Use this for initialization
	void Start () {
		// Example: at distance 10 with target at 5, the factor is 2 and the object stays twice as
		// far out. A target at the origin divides by zero.
		dFactor = transform.position.magnitude / target.position.magnitude;
	}
	
	// Update is called once per frame
	void Update () {
		transform.position = target.position * dFactor;
	}
}

/*
 * Each frame puts this object at the moon's position, pushed very slightly farther from the world
 * origin.
 */
using UnityEngine;

public class moonCamSprite : MonoBehaviour {

	public Transform moon;
	public Transform earth;
	private SpriteRenderer sprite;
	void Awake(){
		sprite = GetComponent<SpriteRenderer> ();
	}

	void Update () {
		transform.position = moon.transform.position * 1.0001f;
	}
}

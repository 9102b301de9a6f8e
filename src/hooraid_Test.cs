/*
 * Logs a fixed message when an OnPress message reaches this object.
 */
using UnityEngine;

public class hooraid_Test : MonoBehaviour {

	void OnPress(){
		Debug.Log ("asdfasdfasdf"); 
	}
}

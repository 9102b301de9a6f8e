/*
 * Reads this object's UILabel text as an integer date when the scene starts.
 */
using UnityEngine;

public class JumpInCalander : MonoBehaviour {

    int date;
	// Use this for initialization
	void Start () {
       date =  int.Parse(gameObject.GetComponent<UILabel>().text);
	}
	
    public void Jump()
    {
    }
}

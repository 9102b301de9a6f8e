/*
 * Turns this object every frame so it faces the target's position.
 */
using UnityEngine;

public class FlareRotation : MonoBehaviour {

   
    public Transform target;

    void Update()
    {
        gameObject.transform.LookAt(target.position);
    }
}

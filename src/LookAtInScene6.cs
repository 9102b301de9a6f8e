/*
 * Each frame copies Target's Euler angles onto this transform, replacing the LookAt rotation set
 * just before.
 */
using UnityEngine;

public class LookAtInScene6 : MonoBehaviour
{

    public Transform Target;


    void Update()
    {
        transform.LookAt(Target, Vector3.up);
        transform.eulerAngles = new Vector3(Target.transform.eulerAngles.x, Target.transform.eulerAngles.y, Target.transform.eulerAngles.z);
    }
}

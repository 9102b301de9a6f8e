/*
 * Pressing M flies the camera from where it stands toward the inspector-set EndPosition. At the
 * same time it turns the camera to face LookTarget as seen from that end point. A coroutine eases
 * both over about 1/movingSpeed seconds.
 */
using UnityEngine;
using System.Collections;

public class CameraMovement : MonoBehaviour {
    public GameObject LookTarget;
    bool FromEarthView;

    public Vector3 StartPosition;   //시작 위치
    public Vector3 EndPosition;         //마지막 위치
    Quaternion StartQuaternion;
    Quaternion EndQuaternion;
    public float movingSpeed = 1.0f;
    
    // Use this for initialization
	void Start () {
        FromEarthView = false;
        StartPosition = transform.position;
        StartQuaternion = transform.rotation;
        EndQuaternion = Quaternion.LookRotation(LookTarget.transform.position - EndPosition);


	}
	
	// Update is called once per frame
	void Update () {

        if (Input.GetKeyDown("m"))
        {
            if (FromEarthView == true)
            {
                FromEarthView = false;
            }
            else if (FromEarthView == false)
            {
                FromEarthView = true;
                StartCoroutine(GoToEarthView());
            }
        }
	}
    IEnumerator GoToEarthView()
    {

        float t = 0;
        while (t <= 1)
        {

            // Each frame blends from the current pose, not StartPosition, with a cubic weight, so
            // early frames barely move and later steps grow; e.g. at t = 0.5 the camera covers an
            // eighth of the gap that remains.
            transform.position = Vector3.Lerp(transform.position, EndPosition, t * t * t);
            transform.rotation = Quaternion.Lerp(transform.rotation, EndQuaternion, t * t * t * t);
            yield return new WaitForEndOfFrame();
            t += Time.deltaTime*movingSpeed;
            
        }

        yield return 0;
    }

}

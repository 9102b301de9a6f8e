using UnityEngine;
using System.Collections;

public class CameraMovement2 : MonoBehaviour {
    public GameObject moon;
    public GameObject LookAtMark;
    public GameObject LookAtTarget;
    bool FromEarthView;

    public Vector3 StartPosition;   //시작 위치
    public Vector3 EndPosition;         //마지막 위치
    public Vector3 Look_StartPosition;
    public Vector3 Look_EndPosition;
    Vector3 tempRotation;
    public float movingSpeed = 1.0f;
    
    // Use this for initialization
	void Start () {
        FromEarthView = false;
        StartPosition = transform.position;
        
        Look_StartPosition = LookAtMark.transform.position;
        Look_EndPosition = LookAtTarget.transform.position;


	}
	
	// Update is called once per frame
	void Update () {

        if (Input.GetKeyDown("m"))
        {
            if (FromEarthView == true)
            {
                FromEarthView = false;
                // Toggling back resumes the moon orbit and stops turning the camera to the mark; it
                // does not move the camera.
                moon.GetComponent<Modified_Orbit>().enabled = true;
                StopCoroutine("GoToEarthView");
                
            }
            else if (FromEarthView == false)
            {
                moon.GetComponent<Modified_Orbit>().enabled = false;
                FromEarthView = true;
                // The current rotation is saved so the smooth turn can be skipped when the camera
                // already faces the mark.
                tempRotation = transform.rotation.eulerAngles;
                StartCoroutine("GoToEarthView");
            }
        }
	}
    IEnumerator GoToEarthView()
    {
        int count = 0;
        float t = 0;
        while (true)
        {
            Vector3 LookVector = (LookAtMark.transform.position - transform.position).normalized;

            Quaternion LookatRotation = Quaternion.LookRotation(LookVector);
            if (count == 0 && LookatRotation.eulerAngles != tempRotation)
            {
                // Turns toward the mark smoothly once; after that LookAt snaps to it every frame.
                yield return StartCoroutine(LookRotateSmoothly(LookatRotation));

                count++;
            }
            

            transform.LookAt(LookAtMark.transform);
            // This loop never moves the camera, so it ends only if the camera is placed exactly at
            // EndPosition by other means, or when the key toggles back.
            if (transform.position == EndPosition)
            {
                break;
            }
            yield return new WaitForEndOfFrame();
            
        }

        yield return 0;
    }

    IEnumerator LookRotateSmoothly(Quaternion TargetRotation)
    {
        float t = 0;
        while (true)
        {

            t += Time.deltaTime * movingSpeed;
            transform.rotation = Quaternion.Lerp(transform.rotation, TargetRotation, t * t * t);
            
            // Quaternion equality is approximate, so this exits once the rotation is close to the
            // target.
            if (transform.rotation == TargetRotation)
            {
                break;
            }
            yield return new WaitForEndOfFrame();

        }


        yield return 0;
    }
}

using UnityEngine;

public class floatingSprite : MonoBehaviour {
    public Camera guiCamera;
    public Camera worldCamera;
    public Transform target;
    public Vector3 pivot;
    
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        //변환된 좌표(target position -> viewport position -> world position)
        Vector3 v = guiCamera.ViewportToWorldPoint(worldCamera.WorldToViewportPoint(target.transform.position));
        // Z is dropped so the sprite sits on the UI plane; pivot then offsets it from the
        // projected point.
        v.z = 0;

        //UI상 position
        transform.position = v + pivot;

	}
}

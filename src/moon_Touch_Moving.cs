/*
 * Lets the player drag the Observer object with the mouse. A press on a collider whose name
 * contains man_normal starts the drag and makes manImageChange smile. Holding the button moves
 * Observer along a half circle that follows the cursor. Releasing the button ends the drag and
 * restores the normal sprite.
 */
using UnityEngine;

public class moon_Touch_Moving : MonoBehaviour {

	private Vector2 mouse_Position;
	private Ray ray;
	private RaycastHit hit;
	
	private GameObject moving_Object;

	public GameObject Observer_sprite;
	public GameObject Observer;
	public GameObject Moving_collider;
	public GameObject EarthSystem;
	
	private Vector3 MouseInput;
	private Vector2 position_Last;
	public Transform moonLookAtCameraTransform;
	private float characterHeight;

	// Use this for initialization
	void Start () {
		
		characterHeight = 1.92f;

	}
	
	// Update is called once per frame
	void Update () {
		
		mouse_Position = Input.mousePosition;
		{
			if ( Input.GetMouseButtonUp(0) )
			{
				moving_Object = null;
				manImageChange.instance.normal();	
			}
			
			else if ( Input.GetMouseButtonDown(0) )
			{
				ray = Camera.main.ScreenPointToRay(mouse_Position);
				if ( Physics.Raycast( ray, out hit, Mathf.Infinity) && hit.collider.name.Contains("man_normal"))
				{
					moving_Object = Observer;
					manImageChange.instance.smiling();
				}
				
				position_Last = mouse_Position;
			}
			else if( Input.GetMouseButton(0) && moving_Object != null)
			{
				MouseInput = GetWorldPositionOnPlane(mouse_Position,0);
				// Dragging has effect only while the cursor's point on the ground plane lies
				// beyond x = 5.
				if(MouseInput.x > 5f)
				{
					if(Mathf.Abs(MouseInput.z) < characterHeight)
					{
						// Keeps Observer on a circle of radius characterHeight, on the negative x
						// side of its parent's x-z plane. For example, z = 1.2 gives x =
						// -sqrt(3.6864 - 1.44) ≈ -1.50.
						Observer.transform.localPosition = new Vector3(- Mathf.Sqrt( Mathf.Abs(characterHeight * characterHeight - MouseInput.z * MouseInput.z) ), 0f ,MouseInput.z);
					}
					else if(MouseInput.z > 0f)
					{
						// Past the circle's top or bottom, Observer snaps to the pole at z =
						// ±characterHeight.
						Observer.transform.localPosition = new Vector3(0f,0f,characterHeight);
					}
					else if(MouseInput.z < 0f)
					{
						Observer.transform.localPosition = new Vector3(0f,0f,-characterHeight);
					}	
				}
				position_Last = mouse_Position;
			}
			
			
		}
	}
	
	public Vector3 GetWorldPositionOnPlane(Vector3 screenPosition, float y)
	{
		Ray ray = Camera.main.ScreenPointToRay(screenPosition);
		Plane xz = new Plane(Vector3.up, new Vector3(0, y, 0));
		float distance;
		// Intersects the camera ray with the horizontal plane at height y and returns the point at
		// that distance along the ray.
		xz.Raycast(ray, out distance);
		return ray.GetPoint(distance);
	}

}

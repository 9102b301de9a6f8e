using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
[RequireComponent(typeof(Camera))]
public class UIViewport : MonoBehaviour
{
	/// <summary>
	/// Full size of the screen space.
	/// </summary>

	public float fullSize = 1f;

	/// <summary>
	/// Source camera that works with the UI system.
	/// </summary>

	public Camera sourceCamera;

	/// <summary>
	/// Top-left corner reference point.
	/// </summary>

	public Transform topLeft;

	/// <summary>
	/// Bottom-right corner reference point.
	/// </summary>

	public Transform bottomRight;

	Camera mCam;

	// Use this for initialization
	void Start ()
	{
		mCam = GetComponent<Camera>();
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			Vector3 sourcePixelCoord1 = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 sourcePixelCoord2 = sourceCamera.WorldToScreenPoint(bottomRight.position);
			// Rect is in 0..1 viewport units with y growing upward, so the bottom-right marker
			// gives its y and top-left minus bottom-right gives its height.
			Rect rect = new Rect(sourcePixelCoord1.x / Screen.width, sourcePixelCoord2.y / Screen.height,
					(sourcePixelCoord2.x - sourcePixelCoord1.x) / Screen.width, (sourcePixelCoord1.y - sourcePixelCoord2.y) / Screen.height);
				
			// Scaling by the rect's height keeps the pixel scale of full screen; fullSize 1 with a
			// half-height rect gives size 0.5.
			float vht = fullSize * rect.height;
			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != vht) mCam.orthographicSize = vht;
		}
	}
}

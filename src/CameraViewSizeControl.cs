/*
 * Frames the camera's viewport with a sprite and a border sprite ten units larger, both sized from
 * the UIRoot's manual resolution, and fades them once Show activates them.
 */
using UnityEngine;
using System.Collections;

public class CameraViewSizeControl : MonoBehaviour {

	public UIRoot root;
	public Camera cam;
	public UISprite sprite;
	public UISprite black;

	private int width;
	private int height;

	private float x;
	private float y;

	private float w;
	private float h;

	IEnumerator Start ()
	{
		width = root.manualWidth;
		height = root.manualHeight;

		yield return new WaitForEndOfFrame ();

		// Converts viewport fractions to UI units measured from the centre; for example, width
		// 1280 and rect.x 0.75 give |640 - 960| = 320.
		x = Mathf.Abs ((width / 2) - width * cam.rect.x);
		y = Mathf.Abs ((height / 2) - height * cam.rect.y);

		w = width * cam.rect.width;
		h = height * cam.rect.height;

		sprite.transform.localPosition = new Vector3 (x, y, 0);
		black.transform.localPosition = new Vector3 (x - 5, y - 5, 0);

		sprite.width = (int)w;
		black.width = sprite.width + 10;

		sprite.height = (int)h;
		black.height = sprite.height + 10;
	}

	public void Show ()
	{
		sprite.gameObject.SetActive (true);
		black.gameObject.SetActive (true);
		StartCoroutine (Hide ());
	}

	IEnumerator Hide ()
	{
		yield return new WaitForEndOfFrame ();

		sprite.alpha += 0.01f;
		// Each frame lowers the border's alpha by 0.01 and restarts this coroutine until it
		// reaches zero.
		black.alpha -= 0.01f;

		if (black.alpha > 0) {
			StartCoroutine (Hide ());
		}
	}

}

/*
 * Resizes a marker sprite to follow this object's scrollbar value, scaling one side up to 172
 * pixels.
 */
using UnityEngine;

public class scrollBarSpriteMarker : MonoBehaviour 
{
	public GameObject	markedPart;
	public float 		scrollValue;

	private	UIScrollBar ScrollBar;
	private UISprite	markedPartSprite;

	void Start () 
	{
		ScrollBar = gameObject.GetComponent<UIScrollBar> ();
		markedPartSprite = markedPart.GetComponent<UISprite> ();
	}

	public void spriteMarkingVertical()
	{
		scrollValue = ScrollBar.value;

		// Values within 0.005 of the middle snap to exactly 0.5 and are written back to the
		// scrollbar; 0.497 gives a height of 86.
		if (scrollValue >= 0.495f && scrollValue <= 0.505f) 
		{
			scrollValue = ScrollBar.value = 0.5f;
		}

		markedPartSprite.SetDimensions ((int)(markedPartSprite.localSize.x), (int)(scrollValue * 172));
	}

	public void spriteMarkingHorizontal()
	{
		scrollValue = ScrollBar.value;

		markedPartSprite.SetDimensions ((int)(scrollValue * 172), (int)(markedPartSprite.localSize.y));
	}
}

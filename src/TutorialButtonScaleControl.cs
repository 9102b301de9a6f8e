/*
 * Pulses a tutorial button after a failed click. ClickFail starts one ScaleControl chain, which
 * grows the sprite by one unit per frame for 20 frames and then shrinks it for 20. The chain
 * repeats until Reset stops it and restores the size captured at start.
 */
using UnityEngine;
using System.Collections;

public class TutorialButtonScaleControl : MonoBehaviour
{
	private int width;
	private int height;
	private int pixel = 2;
	private int count;
	private int limitCount = 20;
	
	private bool isReverse = true;
	
	private bool isContinue;
	
	/// <summary>
	/// Size is read after the first frame; the centred pivot and zeroed collider centre make the
	/// pulse grow evenly around the middle.
	/// </summary>
	IEnumerator Start()
	{
		yield return new WaitForEndOfFrame();
		
		width = this.GetComponent<UISprite>().width;
		height= this.GetComponent<UISprite>().height;
		
		this.GetComponent<UISprite>().pivot = UIWidget.Pivot.Center;
		this.GetComponent<BoxCollider>().center = Vector2.zero;
	}
	
	public void Reset()
	{
		isContinue = false;
		count = 0;
		isReverse = true;
		this.GetComponent<UISprite>().width = width;
		this.GetComponent<UISprite>().height = height;
	}
	
	public void ClickFail()
	{
		if (isContinue)
		{
			return;
		}
		
		isContinue = true;
		StartCoroutine(ScaleControl());
	}
	
	
	private IEnumerator ScaleControl()
	{
		// Reset clears count and isReverse, so a new pulse grows from the restored size.
		if (count == limitCount)
		{
			isReverse = !isReverse;
			count = 0;
		}
		
		if (isReverse)
		{
			this.GetComponent<UISprite>().width ++;
			this.GetComponent<UISprite>().height ++;
		}
		else
		{
			this.GetComponent<UISprite>().width --;
			this.GetComponent<UISprite>().height --;
		}
		
		count ++;
		
		yield return new WaitForEndOfFrame();
		
		if (isContinue)
		{
			StartCoroutine(ScaleControl());
		}
	}
}

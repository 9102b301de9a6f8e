/*
 * Places this object under its predecessor go. At each frame end, for 60 rounds, y becomes
 * -(|go.y| + go's label or sprite height + padding); go at -100 with height 40 and padding 26
 * gives -166.
 */
using UnityEngine;
using System.Collections;

public class CreditPadding : MonoBehaviour
{
	public GameObject go;
	
	private UILabel label;
	private UISprite sprite;
	
	private float y;
	private float addValue;
	
	public float padding;
	
	private int i;

	private void Start()
	{
		// With no predecessor it only logs and keeps its position.
		if (go == null)
		{
			print(this.gameObject.name + " is null!!!");
			return;
		}
		
		StartCoroutine(Reposition());
	}
	
	private IEnumerator Reposition()
	{
		yield return new WaitForEndOfFrame();
		
		y = Mathf.Abs(go.transform.localPosition.y);
		
		if (go.GetComponent<UILabel>() != null)
		{
			addValue = go.GetComponent<UILabel>().height + y + padding;
		}
		else if (go.GetComponent<UISprite>() != null)
		{
			addValue = go.GetComponent<UISprite>().height + y + padding;
		}
		else
		{
			print("Nothing exist!!!");	
		}
		
		i ++;
		this.gameObject.transform.localPosition = new Vector3(0, -addValue, 0);
		
		
		if (i<60)
		{
			StartCoroutine(Reposition());
		}
	}
}

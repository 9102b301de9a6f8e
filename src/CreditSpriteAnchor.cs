/*
 * Enables the UIAnchor only after the first frame has ended.
 */
using UnityEngine;
using System.Collections;

public class CreditSpriteAnchor : MonoBehaviour
{
	IEnumerator Start()
	{
		yield return new WaitForEndOfFrame ();
		
		GetComponent<UIAnchor> ().enabled = true;
	}
}

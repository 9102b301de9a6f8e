/*
 * Moves to the main scene once; isMoving ignores further clicks.
 */
using UnityEngine;

public class FromCreditToHome : MonoBehaviour
{
	private bool isMoving;
	
	public void OnClickEventListener()
	{
		if ( isMoving )
		{
			return;	
		}
		isMoving = true;
		
		GlobalMethod.instance.MoveScene ( "main" );
	}
}

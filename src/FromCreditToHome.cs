using UnityEngine;

public class FromCreditToHome : MonoBehaviour
{
	/// <summary>
	/// Ignores further taps once the scene change has started.
	/// </summary>
	private bool b;
	
	public void OnClickEventListener()
	{
		if ( b )
		{
			return;	
		}
		b = true;
		
		GlobalMethod.instance.MoveScene ( "main" );
	}
}

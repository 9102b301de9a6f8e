/*
 * On click, opens the description board for the question index set in num.
 */
using UnityEngine;

public class ClickDescription : MonoBehaviour
{
	public int num;
	
	public void OnClickDescriptionButton()
	{
		DescriptionManager.instance.OnOpenDescriptionBoard(num);
	}
}

/*
 * On click, sends QuizManager the answer number taken from the last character of this object's
 * name.
 */
using UnityEngine;

public class CheckAnswerScript : MonoBehaviour
{
	public void OnClick()
	{
		int clickNum = int.Parse(this.gameObject.name.Substring(this.gameObject.name.Length - 1, 1));
		QuizManager.instance.OnClickAnswerButton ( clickNum );
	}
}

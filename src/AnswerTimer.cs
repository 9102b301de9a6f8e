/*
 * Adds frame time to time while QuizManager's isTimer is set; Reset zeroes it.
 */
using UnityEngine;

public class AnswerTimer : MonoBehaviour
{
	public float time;
	
	public void Reset()
	{
		time = 0;
	}
	
	private void Update()
	{
		if ( QuizManager.instance.isTimer )
		{
			time += Time.deltaTime;
		}
		
	}
}

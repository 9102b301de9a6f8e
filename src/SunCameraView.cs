/*
 * On 4:3 screens, places both cameras in the same viewport at the left edge, a quarter of the
 * width wide and from 20% to 50% of the height; 2048 by 1536 reduces by 512 to 4:3.
 */
using UnityEngine;

public class SunCameraView : MonoBehaviour
{
	public Camera c;
	public Camera moon;
	
	void Start()
	{
		int width = Screen.width;
		int height = Screen.height;
		int gcd = GCD (width, height);
		
		int w = width/gcd;
		int h = height/gcd;
		
		if (w == 4 && h == 3)
		{
			c.rect = new Rect(0, 0.2f, 0.25f, 0.3f);
			moon.rect = new Rect(0, 0.2f, 0.25f, 0.3f);
		}
	}
	
	int GCD(int a, int b)
	{
		int res = 0;
		for (int i = 1, loop = a < b ? a : b; i <= loop; i++)
		{
			if (a % i == 0 && b % i == 0)
			{
				res = i;
			}
		}
		return res;
	}
}

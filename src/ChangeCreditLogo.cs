/*
 * On start, reduces the screen size by its greatest common divisor and, only for a 4:3 ratio,
 * swaps this object's UISprite to another sprite sized 634 by 199.
 */
using UnityEngine;

public class ChangeCreditLogo : MonoBehaviour
{
	private UISprite s;
	
	private void Start()
	{
		int width = Screen.width;
		int height = Screen.height;
		int gcd = gdc (width, height);
		
		int w = width/gcd;
		int h = height/gcd;
		
		if (w == 4 && h == 3)
		{
			s = GetComponent<UISprite>();
			s.spriteName = ("img_credit_ios");
			s.width = 634;
			s.height = 199;
		}
	}
	
	/// <summary>
	/// Keeps the last i up to min(a, b) that divides both, which is the largest; 1024 and 768 give
	/// 256, so w and h become 4 and 3.
	/// </summary>
	private int gdc(int a, int b)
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

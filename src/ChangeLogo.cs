/*
 * Reduces the screen size to its aspect ratio and, for 4:3 screens only, swaps this UISprite to
 * "logo_ios" at 1024 by 768.
 */
using UnityEngine;

public class ChangeLogo : MonoBehaviour {

    UISprite sprite;

	// Use this for initialization
	void Start () {
        
        int width = Screen.width;
        int height = Screen.height;

        int gcd = gdc(width, height);
        int rw = width / gcd;
        int rh = height / gcd;

        if (rw == 4 && rh == 3)    // 가로 세로세로 비율 갭 유무
        {
            sprite = GetComponent<UISprite>(); 
            sprite.spriteName = "logo_ios";
            sprite.width = 1024;
            sprite.height = 768;
        }
	}


    private int gdc(int a, int b)
    {
        int i;

        int gcd = 0; 

        int smallValue = a < b ? a : b;

        // Keeps the last common divisor up to the smaller side; for example, 1024 and 768 give
        // 256, which yields 4:3.
        for(i=1; i<=smallValue; i++)
        {
            if(a%i == 0 && b%i == 0){
                gcd = i;
            }
        }

        return gcd;
    }
}

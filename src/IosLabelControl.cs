using UnityEngine;

/// <summary>
/// On 4:3 screens, sets the NGUI label font size to 20; other ratios keep their size.
/// </summary>
public class IosLabelControl : MonoBehaviour
{
    UILabel label;
	// Use this for initialization
	void Start ()
    {
        int wid = Screen.width;
        int hei = Screen.height;
        int n = gdc(wid, hei);
        int w = wid / n;
        int h = hei / n;
        if(w == 4 && h == 3)
        {
            label = GetComponent<UILabel>();
            label.fontSize = 20;
        }
	}
    
    /// <summary>
    /// Same trial-division gcd as in Initialize; 0 for a zero size.
    /// </summary>
    int gdc(int a, int b)
    {
        int n;
        int r = 0;
        
        int num = (a < b) ? a : b;
        
        for (n = 1; n <= num; n++)  // 구해야 할 값 n (1 <= n <= num) 
        {
            if (a % n == 0 && b % n == 0)   // 두 수의 나머지가 0이 되는 n을 찾음 
                r = n; // 제일 큰 값을 저장 
        }
        return r;
    }
}

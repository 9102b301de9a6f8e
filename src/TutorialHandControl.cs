/*
 * Once the frame has ended, picks the hand tween's start and end points from the screen aspect and
 * from whether the object's name contains Horizontal or Vertical, then enables the tween. A name
 * with neither keeps the tween's own points.
 */
using UnityEngine;
using System.Collections;

public class TutorialHandControl : MonoBehaviour {

	TweenPosition tp;

	IEnumerator Start ()
	{
		yield return new WaitForEndOfFrame ();
		tp = GetComponent<TweenPosition> ();

		int width = Screen.width;
		int height = Screen.height;
		
        int ratio = gdc(width,height);

        int w = width / ratio;
        int h = height / ratio;

        if (w == 4 && h == 3) {
		
            if (gameObject.name.Contains ("Horizontal")) {
			    tp.from = new Vector2 (220, -151);
			    tp.to = new Vector2 (350, -151);
		    } else if (gameObject.name.Contains ("Vertical")) {
			    tp.from = new Vector2 (365, 50);
			    tp.to = new Vector2 (365, -80);
            }

        } else {

		    if (gameObject.name.Contains ("Horizontal")) {
			    tp.from = new Vector2 (310, -151);
			    tp.to = new Vector2 (450, -151);
		    } else if (gameObject.name.Contains ("Vertical")) {
			    tp.from = new Vector2 (520, 50);
			    tp.to = new Vector2 (520, -80);
            }
        }

        tp.enabled = true;
    }

    /// <summary>
    /// Tests every c from 1 to the smaller argument, so f ends as the largest common divisor;
    /// 1024x768 gives 256 and reduces to 4:3, while 1920x1080 gives 120 and 16:9.
    /// </summary>
    private int gdc(int a, int b) {
        int c;
        int d;
        int f = 0;
        d = a <b ? a : b;

        for (c = 1 ; c <= d ; c++) {
            if (a % c ==0 && b % c ==0) {
                f = c;
            }
        }

        return f;
    }
}

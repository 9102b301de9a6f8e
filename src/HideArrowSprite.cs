/*
 * Fades an arrow sprite out: Process enables the TweenAlpha, and four seconds later the tween is
 * switched off and the sprite color set fully transparent.
 */
using UnityEngine;
using System.Collections;

public class HideArrowSprite : MonoBehaviour
{

    public TweenAlpha ta;
    SpriteRenderer sr;
    int count;
    void Start()
    {
        if (ta != null)
        {
            StartCoroutine(Hide());
            
        }
        ta = GetComponent<TweenAlpha>();
        sr = GetComponent<SpriteRenderer>();
    }

    public void Process()
    {
        ta.enabled = true;
        StartCoroutine(Hide());
    }

    IEnumerator Hide()
    {
        yield return new WaitForSeconds(4);
        ta.enabled = false;
        sr.color = new Color(1, 1, 1, 0);
    }
}

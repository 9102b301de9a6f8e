using System.Collections;
using UnityEngine;

/// <summary>
/// Shows scene 1's period label before the month and year runs.
/// </summary>
public class labelSystem : MonoBehaviour
{
    public TweenAlpha yearLabelTween;

    static labelSystem _instance;
    public static labelSystem instance
    {
        get { return _instance; }
        set { _instance = value; }
    }

    void Awake()
    {
        _instance = this;
    }

    /// <summary>
    /// Fades the period label in; ends once it is shown.
    /// </summary>
    public IEnumerator yearLabel()
    {
        yearLabelTween.ResetToBeginning();
        yearLabelTween.PlayForward();
        yield return new WaitForSeconds(yearLabelTween.duration);
    }
}

using UnityEngine;

/// <summary>
/// Shows and hides the eclipse calendar list.
/// </summary>
public class calanderScrollBar : MonoBehaviour
{
    public GameObject calander;

    public void ActiveCalander()
    {
        calander.SetActive(true);
    }

    public void UnactiveCalander()
    {
        calander.SetActive(false);
    }
}

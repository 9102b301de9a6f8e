using UnityEngine;

/// <summary>
/// The panel the quick menu opens for the scenes it does not load directly.
/// </summary>
public class RedirectManager : MonoBehaviour
{
    public UIPanel panel;

    static RedirectManager _instance;
    public static RedirectManager instance
    {
        get { return _instance; }
        set { _instance = value; }
    }

    void Awake()
    {
        _instance = this;
    }

    public void OpenPanel()
    {
        panel.alpha = 1;
    }
}

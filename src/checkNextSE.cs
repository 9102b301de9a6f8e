using System;
using UnityEngine;

/// <summary>
/// Shows the next solar eclipse from DrawManager's date list (yyyyMMdd), moving on to the one after
/// once the clock passes it.
/// </summary>
public class checkNextSE : MonoBehaviour
{
    public DrawManager drawManager;
    public UILabel label;

    DateTime next = DateTime.MaxValue;

    void Update()
    {
        DateTime now = GetComponent<TimeText>().displayText;
        if (now.Date > next)
            jumpCheck(now);
    }

    /// <summary>
    /// Finds the first eclipse on or after the date and shows it; none left shows nothing.
    /// </summary>
    public void jumpCheck(DateTime date)
    {
        next = DateTime.MaxValue;
        foreach (int d in drawManager.SolarEclipse_Date_Data)
        {
            DateTime day = new DateTime(d / 10000, d / 100 % 100, d % 100);
            if (day >= date.Date && day < next)
                next = day;
        }
        label.text = next == DateTime.MaxValue ? string.Empty : next.ToString("yyyy / MM / dd");
    }
}

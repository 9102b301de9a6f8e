using System;
using UnityEngine;

/// <summary>
/// Shows the simulation's date and time, worked out from move's table, row and tick (500 ticks to a
/// two-hour row).
/// </summary>
public class TimeText : MonoBehaviour
{
    public UILabel dateLabel;
    public UILabel timeLabel;

    public DateTime displayText;

    void Update()
    {
        displayText = new DateTime(1960 + 20 * move.DecadeCount, 1, 1).AddHours(move.count * 2 + move.tick * 2 / 500.0);
        Show();
    }

    /// <summary>
    /// Shows 00:00 of a yyyyMMdd date at once, before the clock has moved.
    /// </summary>
    public void jumpTime(int date)
    {
        displayText = new DateTime(date / 10000, date / 100 % 100, date % 100);
        Show();
    }

    void Show()
    {
        dateLabel.text = displayText.ToString("yyyy / MM / dd");
        if (timeLabel != null)
            timeLabel.text = displayText.ToString("HH : mm");
    }
}

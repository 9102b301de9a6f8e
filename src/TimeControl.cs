using System;
using UnityEngine;

/// <summary>
/// The simulator clock's speed and jumps. The position tables hold one row per two hours, 12 rows a
/// day from 00:00 and 87660 rows (20 years) per table; table k starts on 1 January of 1960 + 20k.
/// </summary>
public class TimeControl : MonoBehaviour
{
    /// <summary>
    /// The simulation speed move reads: 1 moves one row per fixed step, 0.5, 0.1, 0.01 and 0.002 a
    /// part of one, whole numbers above 1 skip rows, negative values run back.
    /// </summary>
    public static float timeScale = 1f;

    static TimeControl _instance;
    public static TimeControl instance
    {
        get { return _instance; }
        set { _instance = value; }
    }

    void Awake()
    {
        _instance = this;
    }

    /// <summary>
    /// Puts the clock at 00:00 of a yyyyMMdd date, e.g. 19800101 is row 0 of table 1; a date outside
    /// the tables (1960-01-01 to 2039-12-31) is taken as the nearest one inside.
    /// </summary>
    public void JumpDate(int date)
    {
        DateTime day = new DateTime(date / 10000, date / 100 % 100, date % 100);
        if (day < new DateTime(1960, 1, 1))
            day = new DateTime(1960, 1, 1);
        else if (day > new DateTime(2039, 12, 31))
            day = new DateTime(2039, 12, 31);
        move.DecadeCount = (day.Year - 1960) / 20;
        move.count = (int)(day - new DateTime(1960 + 20 * move.DecadeCount, 1, 1)).TotalDays * 12;
        move.tick = 0;
    }

    /// <summary>
    /// After a jump the clock runs at normal speed again.
    /// </summary>
    public void SettingJumpTime()
    {
        timeScale = 1f;
    }
}

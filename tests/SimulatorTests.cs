/*
 * Drives the Scene5 build through its clock, its date jumps and its eclipse lists, and checks the
 * static counters of move. DecadeCount picks one of four 20-year tables, which start in 1960,
 * 1980, 2000 and 2020. count is the row, at twelve rows a day, and tick is the part of a row
 * already played, at 500 ticks to a row. Each test calls Scene5.Build, which zeroes those statics
 * and sets TimeControl.timeScale to 1; the test then changes them and steps frames with Host.
 * Setting Time.fixedDeltaTime to Host.FrameTime makes one fixed step per frame, so row counts
 * follow frame counts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The simulator clock, jumping to a date, the eclipse calendar (scene 5).
public class SimulatorTests
{
    [Fact]
    public void ClockMovesBodiesThroughTheTablesAtTheChosenSpeedAndPauseStopsIt()
    {
        Scene5 s = Scene5.Build(false);
        Time.fixedDeltaTime = Host.FrameTime;
        // 54 frames at scale 1 advance about 54 rows, which is 4.5 days at twelve rows a day, so
        // the date reads 5 January.
        Host.Step(54);
        Assert.InRange(move.count, 52, 54);
        Assert.True((s.earthSys.position - s.draw.EarthPosiData3[move.count] * 0.05f).magnitude < 0.05f);
        Assert.InRange((s.moonSys.position - s.earthSys.position).magnitude, 3.5f, 3.6f);
        Assert.Equal("1960 / 01 / 05", s.text.dateLabel.text);

        // At half speed 60 frames move about 30 rows, and the earth still turns.
        TimeControl.timeScale = 0.5f;
        int count = move.count;
        Quaternion turn = s.earth.localRotation;
        Host.Step(60);
        Assert.InRange(move.count - count, 29, 31);
        Assert.NotEqual(turn, s.earth.localRotation);

        // The first click pauses: it shows the play sprite and freezes both the row and the
        // position. The second click resumes.
        s.control.onClickBtn();
        Assert.Equal("btn_play", s.pausePlay.spriteName);
        count = move.count;
        Vector3 at = s.earthSys.position;
        Host.Step(60);
        Assert.Equal(count, move.count);
        Assert.Equal(at, s.earthSys.position);

        s.control.onClickBtn();
        Host.Step(10);
        Assert.Equal("btn_pause", s.pausePlay.spriteName);
        Assert.True(move.count > count);
    }

    [Theory]
    [InlineData(19600101, 0, 0)]
    [InlineData(19800101, 1, 0)]
    [InlineData(20120604, 2, 4538 * 12)]
    [InlineData(20391231, 3, 7304 * 12)]
    public void ADateIsATableAndRowAndReadsBackAsTheSameDate(int date, int decade, int row)
    {
        Scene5 s = Scene5.Build(false);
        // With move disabled, the counters the jump sets can be checked before any frame adds to
        // them.
        s.solar.enabled = false;
        s.clock.JumpDate(date);
        Assert.Equal((decade, row, 0), (move.DecadeCount, move.count, move.tick));
        Host.Step();
        Assert.Equal(date.ToString(), s.text.displayText.ToString("yyyyMMdd"));
    }

    [Theory]
    [InlineData(1960, 1, 1, 0, 0)]
    [InlineData(2040, 3, 20, 3, 7304 * 12)]
    public void AJumpBeyondTheTablesLandsOnTheNearestDayTheyHold(int y, int m, int d, int decade, int row)
    {
        Scene5 s = Scene5.Build(false);
        s.jump.jumpTime = new DateTime(y, m, d);
        s.jump.gotoDate();
        Assert.Equal((decade, row), (move.DecadeCount, move.count));
        Host.Step(3);
        Assert.True(move.count > row);
        Assert.Empty(Host.Errors);
    }

    [Theory]
    [InlineData(1f, 4, 104, 0)]
    [InlineData(0.5f, 3, 101, 250)]
    [InlineData(0.01f, 3, 100, 15)]
    [InlineData(3f, 2, 106, 0)]
    [InlineData(-0.5f, 1, 99, 250)]
    public void EachTimeScaleStepsTheTickAndCarriesItIntoTheRow(float scale, int steps, int row, int tick)
    {
        Scene5 s = Scene5.Build(false);
        Time.fixedDeltaTime = Host.FrameTime;
        Host.Step();
        move.count = 100;
        move.tick = 0;
        TimeControl.timeScale = scale;
        Host.Step(steps);
        Assert.Equal((row, tick), (move.count, move.tick));
    }

    [Theory]
    [InlineData(0, 87658, 1f, 1, 1, 0)]
    [InlineData(1, 1, -1f, 0, 87658, 0)]
    [InlineData(3, 87658, 1f, 3, 87659, 499)]
    [InlineData(0, 0, -0.5f, 0, 0, 0)]
    public void PlayingPastATableGoesOnInTheNextAndHoldsAtTheEndsOfTheData(int decade, int row, float scale, int toDecade, int toRow, int toTick)
    {
        Scene5 s = Scene5.Build(false);
        Time.fixedDeltaTime = Host.FrameTime;
        Host.Step();
        (move.DecadeCount, move.count, move.tick) = (decade, row, 0);
        TimeControl.timeScale = scale;
        Host.Step(3);
        Assert.Equal((toDecade, toRow, toTick), (move.DecadeCount, move.count, move.tick));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ChoosingADateAndConfirmingLandsThreeDaysEarlyWithEverythingSet()
    {
        // The three eclipses bracket the chosen day, so the next-eclipse label has one to find.
        Scene5 s = Scene5.Build(false, 20120520, 20121113, 20130510);
        PlayerPrefs.SetString("Language", "English");
        s.jump.jumpTime = new DateTime(2012, 10, 13);
        s.jump.OnClickMonth();
        s.jump.OnClickUpBtn();
        Assert.Equal("11", s.jump.monthLabel.text);
        // Opening the prompt also stops the solar system until the jump is made.
        s.jump.onJumpSwitch();
        Assert.Equal("Do you want to go to 2012 / 11 / 13", s.jump.label.text);
        Assert.False(s.solar.enabled);
        // A speed other than 1 shows that gotoDate resets it.
        TimeControl.timeScale = 0.1f;

        // The jump lands three days before the chosen 13 November, on the 10th. It then shows the
        // 13th as the next eclipse, clears the moon trail once, runs the solar system again and
        // closes the jump UI.
        s.jump.gotoDate();
        Assert.Equal((2, (new DateTime(2012, 11, 10) - new DateTime(2000, 1, 1)).Days * 12), (move.DecadeCount, move.count));
        Assert.Equal("2012 / 11 / 10", s.text.dateLabel.text);
        Assert.Equal("2012 / 11 / 13", s.next.label.text);
        Assert.Equal(1f, TimeControl.timeScale);
        Assert.Equal(1, s.moonTrail.Cleared);
        Assert.True(s.solar.enabled);
        Assert.False(s.jump.dragScroll.activeSelf);
        Assert.False(s.control.JumpTimeUI.activeSelf);
    }

    [Theory]
    [InlineData(2039, 12, 31, "day", 1, "2040 01 01|2039 12 31")]
    [InlineData(1960, 1, 1, "day", -1, "1959 12 31|1960 01 01")]
    [InlineData(2012, 1, 31, "month", 1, "2012 02 29|2012 03 29")]
    [InlineData(2012, 2, 29, "year", -1, "2011 02 28|2010 02 28")]
    public void UpAndDownStepTheChosenUnitAndClampBeyond1960To2039(int y, int m, int d, string unit, int way, string dates)
    {
        Scene5 s = Scene5.Build(false);
        s.jump.jumpTime = new DateTime(y, m, d);
        if (unit == "year") s.jump.OnClickYear();
        if (unit == "month") s.jump.OnClickMonth();
        if (unit == "day") s.jump.OnClickDay();
        List<string> seen = new List<string>();
        for (int i = 0; i < 2; i++)
        {
            if (way > 0) s.jump.OnClickUpBtn(); else s.jump.OnClickDownBtn();
            seen.Add(s.jump.jumpTime.ToString("yyyy MM dd"));
        }
        Assert.Equal(dates, string.Join("|", seen));
        // The day picker's sprite shows the pushed state only when the day is the chosen unit.
        Assert.Equal(unit == "day" ? "bg_select_short_push" : "bg_select_short", s.jump.day_img.spriteName);
    }

    [Fact]
    public void ThePromptIsKoreanUnlessEnglishIsChosen()
    {
        Scene5 s = Scene5.Build(false);
        // Any language other than English gives the Korean prompt, with the date in front.
        PlayerPrefs.SetString("Language", "한국어");
        s.jump.jumpTime = new DateTime(2012, 6, 4);
        s.jump.onJumpSwitch();
        Assert.Equal("2012 / 06 / 04 으로 이동하시겠습니까?", s.jump.label.text);
    }

    [Fact]
    public void TheNextEclipseIsTheFirstOnOrAfterTheDateAndMovesOnOnceItIsPast()
    {
        Scene5 s = Scene5.Build(false, 20120520, 20121113);
        s.clock.JumpDate(20120520);
        // At 8:00 on an eclipse day that eclipse is still the next one; once the clock is past the
        // day the label moves to November, and after the last eclipse it is empty.
        s.next.jumpCheck(new DateTime(2012, 5, 20, 8, 0, 0));
        Assert.Equal("2012 / 05 / 20", s.next.label.text);
        Host.RunUntil(() => s.text.displayText > new DateTime(2012, 5, 21, 1, 0, 0), 5f);
        Assert.Equal("2012 / 11 / 13", s.next.label.text);
        s.next.jumpCheck(new DateTime(2012, 11, 14));
        Assert.Equal("", s.next.label.text);
    }

    [Fact]
    public void TheCalendarListsEachEclipseAfterTheFirstAndARowJumpsToItsDate()
    {
        Scene5 s = Scene5.Build(false, 20090722, 20100711, 20120520, 20121113);
        PlayerPrefs.SetString("Language", "English");
        // The text asset supplies each eclipse's hour and type letter; the first eclipse gets no
        // row, and the rows are named by count from 001.
        s.draw.SolarEclipseDataTextAsset = new TextAsset("20090722,2,T\n20100711,19,P\n20120520,23,A\n20121113,22,H\n");
        s.draw.SolarEclipse_Time_Data = new List<int> { 2, 19, 23, 22 };
        s.draw.AddH();
        s.draw.make_Calander();
        s.draw.input_Time();
        Host.Step();
        Transform[] rows = s.content.transform.Cast<Transform>().ToArray();
        Assert.Equal(new[] { "001", "002", "003" }, rows.Select(r => r.name));
        Assert.Equal(new[] { "2010 07 11", "2012 05 20", "2012 11 13" }, rows.Select(r => r.GetComponent<UILabel>().text));
        // Type codes map to icons: P to the half sun, A to the annular one and H to the full one.
        Assert.Equal(new[] { "icon_sun_half", "icon_sun_annular", "icon_sun_full" }, rows.Select(r => r.GetComponentInChildren<UISprite>().spriteName));
        // A row carries the hour of its own eclipse, 19 for 11 July 2010.
        Assert.Equal(19, rows[0].GetComponent<CalanderLabelControl>().hour);

        rows[1].GetComponent<CalanderLabelControl>().JumpDate();
        Assert.Equal("Do you want to go to 2012 / 05 / 20", s.jump.label.text);

        s.calendarBar.ActiveCalander();
        Assert.True(s.calendarBar.calander.activeSelf);
        s.calendarBar.UnactiveCalander();
        Assert.False(s.calendarBar.calander.activeSelf);
    }

    [Fact]
    public void EclipseTypesMapToIconsAndAnUnknownCodeAddsNothing()
    {
        Scene5 s = Scene5.Build(false);
        // T and H both map to 0, A to 1 and P to 2; the unknown X adds no entry, so five lines
        // give four codes.
        s.draw.SolarEclipseDataTextAsset = new TextAsset("a,0,T\nb,0,X\nc,0,H\nd,0,P\ne,0,A\n");
        s.draw.AddH();
        Assert.Equal(new[] { 0, 0, 2, 1 }, s.draw.SolarEclipse_Type_Data);
    }

    [Fact]
    public void TableRowsAreReadAsXZYAndARowJumpIsIgnoredDuringTheTutorial()
    {
        Scene5 s = Scene5.Build(false, 20100711, 20120520);
        // Each row is read as x, z, y: "4.5,-6,7" becomes (4.5, 7, -6).
        s.draw.MoonPositextAsset3 = new TextAsset("1,2,3\n4.5,-6,7\n");
        s.draw.EarthPositextAsset3 = new TextAsset("0,1,2\n");
        s.draw.Add_scene5_Data();
        Assert.Equal(new[] { new Vector3(1, 3, 2), new Vector3(4.5f, 7, -6) }, s.draw.MoonPosiData3);
        Assert.Equal(new[] { new Vector3(0, 2, 1) }, s.draw.EarthPosiData3);

        s.draw.make_Calander();
        Host.Step();
        // While the tutorial is active, a row's jump leaves jumpTime as it was.
        s.control.isTutorialActive = true;
        s.jump.jumpTime = new DateTime(2001, 1, 1);
        s.content.transform.GetChild(0).GetComponent<CalanderLabelControl>().JumpDate();
        Assert.Equal(new DateTime(2001, 1, 1), s.jump.jumpTime);
    }
}

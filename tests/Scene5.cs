// Scene 5, the eclipse simulator, built as the editor would have saved it: the solar system with move and
// DrawManager's tables, the TimeManager, the trails, the jump-date UI, the calendar, the location panel, the
// sky window and scene5Control with its tutorial objects.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Holds the components of one built scene so that tests can drive them and read them back; Make
/// fills every field while Engine.Scene runs it.
/// </summary>
class Scene5
{
    public DrawManager draw;
    public move solar;
    public Transform earthSys, moonSys, earth;
    public TimeControl clock;
    public TimeText text;
    public checkNextSE next;
    public TimeButtonEventListener jump;
    public scene5Control control;
    public calanderScrollBar calendarBar;
    public GameObject content, catalog;
    public TrailRenderer moonTrail;
    public GeoPanelControl geo;
    public SkyWindowPanelControl sky;
    public Camera mainCam, earthCam, skyboxCam;
    public UISprite pausePlay;
    public GameObject[] script;

    /// <summary>n rows of "x,y,z" (the table's y and z the engine's z and y): the earth on a circle of
    /// radius 300 once a year, the moon on one of radius 20 once a month.</summary>
    public static string Table(bool moon, int n)
    {
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < n; i++)
        {
            // The earth table takes 4383 rows per revolution and the moon table 354.4. At the
            // twelve rows a day the tests count in, that is 365.25 days and about 29.53 days, and
            // row 4383 brings the earth angle back to 2π.
            double a = 2 * System.Math.PI * i / (moon ? 354.4 : 4383.0);
            double r = moon ? 20 : 300;
            // Each value is printed with at most three decimals, and the third column is always 1,
            // so after the y/z swap every row sits at the same engine height.
            sb.Append((r * System.Math.Cos(a)).ToString("0.###")).Append(',').Append((r * System.Math.Sin(a)).ToString("0.###")).Append(",1\n");
        }
        return sb.ToString();
    }

    /// <summary>
    /// Filled on the first Build and reused by later builds through ??, so each 87661-row string is
    /// generated once per process.
    /// </summary>
    static string earthTable, moonTable;

    /// <summary>Builds the scene at build index 6 with the clock at 1 January 1960; eclipses are yyyyMMdd
    /// dates, all of type T. Unless tutorialOn, the tutorial is switched off in the options.</summary>
    public static Scene5 Build(bool tutorialOn, params int[] eclipses)
    {
        // 20 years of rows and the closing row, as each table holds.
        earthTable = earthTable ?? Table(false, 87661);
        // 87661 is 7305 days from 1960 through 1979 (with five leap years) times 12 rows, plus one
        // more row.
        moonTable = moonTable ?? Table(true, 87661);
        Host.Reset();
        // The preference is inverted: 0 when the tutorial is on, 1 when it is off.
        PlayerPrefs.SetInt("tutorial", tutorialOn ? 0 : 1);
        // These counters and the time scale are static, so they outlive the previous scene and are
        // zeroed before the new one starts; the tests also set them directly.
        move.DecadeCount = move.count = move.tick = 0;
        TimeControl.timeScale = 1;
        Scene5 s = new Scene5();
        // Make runs as the scene's builder and fills s, and the tests use s straight after Build
        // returns.
        Engine.Scene(6, () => s.Make(eclipses), false);
        return s;
    }

    void Make(int[] eclipses)
    {
        GameObject manager = Engine.Obj("Manager");
        draw = manager.Add<DrawManager>();
        draw.EarthPositextAsset3 = new TextAsset(earthTable);
        draw.MoonPositextAsset3 = new TextAsset(moonTable);
        // Parses the two text assets into EarthPosiData3 and MoonPosiData3, swapping each row's y
        // and z, as the table test checks.
        draw.Add_scene5_Data();
        // The other three decade tables share the same list, so whatever DecadeCount a jump or
        // playback selects, the bodies follow the same orbits.
        draw.EarthPosiData1 = draw.EarthPosiData2 = draw.EarthPosiData4 = draw.EarthPosiData3;
        draw.MoonPosiData1 = draw.MoonPosiData2 = draw.MoonPosiData4 = draw.MoonPosiData3;
        // The date, time and type lists are parallel by index; each date gets hour 12 and type 0,
        // the code that T rows map to.
        draw.SolarEclipse_Date_Data = new List<int>(eclipses);
        draw.SolarEclipse_Time_Data = new List<int>();
        draw.SolarEclipse_Type_Data = new List<int>();
        foreach (int d in eclipses)
        {
            draw.SolarEclipse_Time_Data.Add(12);
            draw.SolarEclipse_Type_Data.Add(0);
        }

        GameObject solarObj = Engine.Obj("SolarSystem");
        earthSys = Engine.Obj("EarthSystem", solarObj).transform;
        earth = Engine.Obj("Earth", earthSys.gameObject).transform;
        moonSys = Engine.Obj("MoonSystem", solarObj).transform;
        GameObject moonObj = Engine.Obj("Moon", moonSys.gameObject);
        moonTrail = moonObj.Add<TrailRenderer>();
        TrailReset moonReset = moonObj.Add<TrailReset>();
        TrailReset earthReset = earth.gameObject.Add<TrailReset>();
        earth.gameObject.Add<TrailRenderer>();
        mainCam = Engine.Obj("Main Camera").Add<Camera>();
        // The tag lets Camera.main find this camera.
        mainCam.tag = "MainCamera";
        mainCam.transform.position = new Vector3(0, 10, -16);
        mainCam.gameObject.Add<MyCameraOrbit>().target = earthSys;
        solar = solarObj.Add<move>();
        solar.earthSys = earthSys;
        solar.moonSys = moonSys;
        solar.earth = earth;
        solar.moon = moonObj.transform;
        solar.MoonCam = Engine.Obj("MoonCam").transform;
        // move reads positions from this DrawManager; the clock test compares earthSys with
        // EarthPosiData3 at move.count, scaled by 0.05.
        solar.c = draw;
        solar.MainCam = mainCam;

        // TimeControl, TimeText and checkNextSE share one object, which is later handed to jump
        // and control as TimeManager.
        GameObject timeManager = Engine.Obj("TimeManager");
        clock = timeManager.Add<TimeControl>();
        text = timeManager.Add<TimeText>();
        text.dateLabel = Engine.Obj("Date").Add<UILabel>();
        next = timeManager.Add<checkNextSE>();
        next.drawManager = draw;
        next.label = Engine.Obj("NextEclipse").Add<UILabel>();

        GameObject prefabs = Engine.Obj("Prefabs");
        // The Prefabs parent is inactive, so the row template never shows; the calendar rows the
        // tests read under Content carry the same label, icon child and CalanderLabelControl.
        prefabs.SetActive(false);
        catalog = Engine.Obj("Row", prefabs);
        catalog.Add<UILabel>().text = "2000 01 01";
        Engine.Obj("Icon", catalog).Add<UISprite>();
        content = Engine.Obj("Content");
        draw.catalog = catalog;
        draw.content = content;
        calendarBar = Engine.Obj("DragScrollBar").Add<calanderScrollBar>();
        calendarBar.calander = Engine.Obj("Calendar");

        GameObject jumpUI = Engine.Obj("JumpTimeUI");
        jump = Engine.Obj("JumpDate", jumpUI).Add<TimeButtonEventListener>();
        // Rows answer a tap through this listener, which is how a calendar row fills the jump
        // prompt.
        catalog.Add<CalanderLabelControl>().listener = jump;
        jump.yearLabel = Engine.Obj("Year").Add<UILabel>();
        jump.monthLabel = Engine.Obj("Month").Add<UILabel>();
        jump.dayLabel = Engine.Obj("Day").Add<UILabel>();
        jump.year_img = Engine.Obj("YearImg").Add<UISprite>();
        jump.month_img = Engine.Obj("MonthImg").Add<UISprite>();
        jump.day_img = Engine.Obj("DayImg").Add<UISprite>();
        jump.label = Engine.Obj("Prompt").Add<UILabel>();
        jump.TimeManager = timeManager;
        jump.SolarSystem = solarObj;
        jump.dragScroll = Engine.Obj("DragScroll");
        // The trail resets let gotoDate clear both trails; the jump test counts one clear on the
        // moon trail.
        jump.moonTrail = moonReset;
        jump.earthTrail = earthReset;

        GameObject geoObj = Engine.Obj("GeoPanel");
        geo = geoObj.Add<GeoPanelControl>();
        geo.panel = geoObj.Add<UIPanel>();
        geo.cityPanel = Engine.Obj("CityPanel", geoObj);
        geo.positionLabel = Engine.Obj("Position", geoObj).Add<UILabel>();
        geo.map = Engine.Obj("MapSprite", geoObj).transform;

        earthCam = Engine.Obj("EarthCam").Add<Camera>();
        // The earth camera draws into the bottom-left corner, a quarter of the width and 30% of
        // the height.
        earthCam.rect = new Rect(0, 0, 0.25f, 0.3f);
        earthCam.fieldOfView = 30;
        skyboxCam = Engine.Obj("SkyboxCam").Add<Camera>();
        GameObject skyObj = Engine.Obj("SkyWindow");
        sky = skyObj.Add<SkyWindowPanelControl>();
        sky.EarthCam = earthCam;
        sky.SkyboxCam = skyboxCam;
        sky.skyFrame = Engine.Obj("Frame", skyObj).Add<UISprite>().transform;
        sky.black_win = Engine.Obj("Black", skyObj).Add<UISprite>().transform;
        GameObject zoom = Engine.Obj("Zoom", skyObj);
        zoom.Add<UISprite>();
        zoom.Add<UIButton>();
        sky.zooming_btn = zoom.transform;

        control = Engine.Obj("Scene5Control").Add<scene5Control>();
        jump.controller = control;
        control.MainCam = mainCam;
        control.SolarSys = solarObj;
        control.TimeManager = timeManager;
        control.JumpTimeUI = jumpUI;
        control.panel = Engine.Obj("Panel");
        pausePlay = Engine.Obj("PausePlay").Add<UISprite>();
        pausePlay.gameObject.Add<UIButton>();
        control.pauseplaysprite = pausePlay;
        control.jumpTimeUI_t = jump.gameObject;
        control.dragScrollBar_t = calendarBar.gameObject;
        control.SkyWindowPanel_t = skyObj;
        control.GeoPanel_t = geoObj;
        control.GeoBlackPanel = Engine.Obj("GeoBlack");
        control.Map = Engine.Obj("Map");
        control.TutorialUI = Engine.Obj("TutorialUI");
        control.nextTime = Engine.Obj("NextTime");
        control.mainLabel = Engine.Obj("MainLabel");
        // Five tutorial script objects, handed to control as one array.
        script = new GameObject[5];
        for (int i = 0; i < 5; i++)
            script[i] = Engine.Obj("Script" + i);
        control.script = script;
        control.panels = new[] { Engine.Obj("CalendarPanel").Add<UIPanel>(), Engine.Obj("MapPanel").Add<UIPanel>() };
        control.tutorialPanel = Engine.Obj("TutorialPanel").Add<UIPanel>();
        control.settingPanel = Engine.Obj("SettingPanel").Add<UIPanel>();
        // The settings panel and the geo panel start fully transparent.
        control.settingPanel.alpha = geo.panel.alpha = 0;
        control.collider = new[] { Engine.Obj("JumpButton").Add<BoxCollider>(), Engine.Obj("SkyButton").Add<BoxCollider>() };
    }
}

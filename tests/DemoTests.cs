/*
 * Builds small scenes through Engine.Scene, wiring the game's components inside the setup lambda,
 * then drives them with key presses, taps, mouse input and scroll-bar values, and checks
 * positions, enabled flags, culling masks and time scales. Scene6, Scene4 and Views are the
 * builders; they store the objects they make in instance fields that the tests then read. xUnit
 * makes a new instance for each test, so every test has to call one builder, or its own
 * Engine.Scene, before touching those fields. Time advances only through Host.Step, Host.Run and
 * Host.RunUntil, and most tests end by checking that Host.Errors stayed empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Vectrosity;
using Xunit;

// Scene 6 demonstrations, scene 4 shadow lines, camera views.
public class DemoTests
{
    /// <summary>
    /// Set only by Scene6 (some are reassigned by the Views and key-M tests); before that they are
    /// null.
    /// </summary>
    GameObject solar, earthSys, moonSys, cam, moonCam, clock, trail, blinkImage;
    DrawManager data;

    /// <summary>
    /// Gives 87660 points on a circle of the given radius in the xz plane, making one full turn
    /// every period rows. For example, Table(280, 4383) has a = 2π/4383, so row 4383 is back at
    /// (280, 0, 0). Key6 reads row 51864, which lies inside the range.
    /// </summary>
    static List<Vector3> Table(float radius, int period)
    {
        List<Vector3> rows = new List<Vector3>();
        for (float i = 0, a = 2 * Mathf.PI / period; i < 87660; i++)
            rows.Add(new Vector3(Mathf.Cos(i * a), 0, Mathf.Sin(i * a)) * radius);
        return rows;
    }

    /// <summary>
    /// Sets the world position first and then the Euler angles; the default angles give the
    /// identity rotation.
    /// </summary>
    static GameObject Posed(string name, GameObject parent, Vector3 position, Vector3 angles = default)
    {
        GameObject go = Engine.Obj(name, parent);
        go.transform.position = position;
        go.transform.eulerAngles = angles;
        return go;
    }

    // Scene 6 (modi_6): clock on the table rows, orbits off, camera above the plane.
    void Scene6()
    {
        // These are static fields, so values left by an earlier test in the same process would
        // otherwise carry into this one.
        move.DecadeCount = move.count = move.tick = 0;
        TimeControl.timeScale = 1;
        Engine.Scene(7, () =>
        {
            GameObject sun = Engine.Obj("Sun");
            earthSys = Posed("EarthSystem", null, new Vector3(14, 0, 0));
            moonSys = Posed("moonSystem", null, new Vector3(14.52f, 0, 0));
            GameObject earth = Engine.Obj("Earth", earthSys), moon = Engine.Obj("Moon", moonSys);
            Engine.Obj("Earth_detail", earth).Add<MeshRenderer>();
            // The camera starts 16 from the earth system at (14, 0, 0), since √(8² + 192) = √256 =
            // 16. The Key5 test expects (14, 0, −16) later, which is the same distance.
            cam = Posed("Main Camera", null, new Vector3(14, 8, -Mathf.Sqrt(192)));
            cam.Add<MyCameraOrbit>().target = earthSys.transform;
            moonCam = Engine.Obj("MoonCam");
            (moonCam.Add<toyMooncam>().earth, moonCam.GetComponent<toyMooncam>().moon) = (earthSys.transform, moon.transform);
            GameObject cone = Posed("Cone", null, new Vector3(28, 0, 0));
            cone.Add<ConeControl>().target = earthSys.transform;
            MoonConeControl mc = Engine.Obj("MoonCone").Add<MoonConeControl>();
            (mc.earthCone, mc.moon, mc.earth) = (cone.transform, moonSys.transform, earthSys.transform);
            (blinkImage = Engine.Obj("imagezzz")).Add<UI2DSprite>().enabled = false;
            (clock = Engine.Obj("TimeManager")).Add<TimeControl>();
            clock.Add<TimeText>().dateLabel = Engine.Obj("date").Add<UILabel>();
            (trail = Engine.Obj("MoonTrail")).SetActive(false);
            foreach (GameObject sys in new[] { earthSys, moonSys })
            {
                Modified_Orbit o = sys.Add<Modified_Orbit>();
                (o.centerObject, o.period, o.enabled) = (sys == earthSys ? sun : earthSys, 6, false);
            }
            earthSys.Add<Modified_line_Orbit_static>().Target = sun;
            moonSys.Add<Modified_line_Orbit_dynamic>().Target = earthSys;
            GameObject control = Engine.Obj("Control");
            data = control.Add<DrawManager>();
            // All four earth fields share one list instance, and all four moon fields share
            // another.
            data.EarthPosiData1 = data.EarthPosiData2 = data.EarthPosiData3 = data.EarthPosiData4 = Table(280, 4383);
            data.MoonPosiData1 = data.MoonPosiData2 = data.MoonPosiData3 = data.MoonPosiData4 = Table(10.4f, 354);
            move m = (solar = Engine.Obj("SolarSystem")).Add<move>();
            (m.earthSys, m.moonSys, m.earth, m.moon, m.MoonCam, m.SunSign, m.c, m.MainCam) =
                (earthSys.transform, moonSys.transform, earth.transform, moon.transform, moonCam.transform, Engine.Obj("SunSign").transform, data, cam.Add<Camera>());
            scene6Control s = control.Add<scene6Control>();
            (s.Earth, s.Moon, s.MoonDetail, s.Sun, s.EarthSystem, s.MoonSystem, s.Grid, s.SolarSystem) =
                (earth, moon, Engine.Obj("MoonDetail", moonSys), sun, earthSys, moonSys, Engine.Obj("Grid").transform, solar);
            (s.MainCam, s.MoonCam, s.TimeManager, s.MoonTrail, s.EarthTrail) = (cam, moonCam.Add<Camera>(), clock, trail, Engine.Obj("EarthTrail"));
        });
        // One step runs the scene's start-up before the test presses any keys.
        Host.Step();
    }

    static Modified_Orbit Orbit(GameObject sys) => sys.GetComponent<Modified_Orbit>();
    static Vector3 P(GameObject go) => go.transform.position;

    [Fact]
    public void Scene6KeysPauseTheClockTurnTheOrbitsOnAndOffAndRewindThem()
    {
        Scene6();
        Engine.Key("8");
        Assert.False(solar.GetComponent<move>().enabled || clock.GetComponent<TimeText>().enabled);
        int row = move.count;
        // Expected (moon, earth) orbit states after each key: 1 turns on the moon only, 2 turns
        // both off, 3 turns both on, 4 turns both off. The loop ends with the moon on and the
        // earth off, and key 0 must restore exactly that.
        foreach ((string key, bool moonOn, bool earthOn) in new[] { ("1", true, false), ("2", false, false), ("3", true, true), ("4", false, false), ("1", true, false) })
        {
            Engine.Key(key);
            Assert.Equal((moonOn, earthOn), (Orbit(moonSys).enabled, Orbit(earthSys).enabled));
        }
        Host.Run(1);
        // While paused by key 8, the clock stays on the same table row even though the moon orbit
        // keeps advancing.
        Assert.Equal(row, move.count);
        Assert.True(Orbit(moonSys).pi > 0.5f);

        // 0 rewinds both orbits to angle 0 with both on, then restores which were on.
        float start = Time.time;
        Engine.Key("0");
        Assert.True(Orbit(earthSys).enabled && Orbit(moonSys).isRewinding);
        Assert.True(Host.RunUntil(() => !Orbit(moonSys).isRewinding, 5));
        // The rewind has to take between 3.3 and 3.4 seconds of game time.
        Assert.InRange(Time.time - start, 3.3f, 3.4f);
        Assert.Equal((0f, 0f, true, false), (Orbit(moonSys).pi, Orbit(earthSys).pi, Orbit(moonSys).enabled, Orbit(earthSys).enabled));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void Key5TurnsTheCameraSidewaysThenTiltsTheMoonOrbitTo12Degrees()
    {
        Scene6();
        Engine.Key("8");
        Engine.Key("1");
        Engine.Key("5");
        Assert.True(Host.RunUntil(() => Orbit(moonSys).slope > 0, 5));
        // Same distance of 16 from the earth system as at the start, now level with it.
        Assert.Equal(new Vector3(14, 0, -16), P(cam));
        Modified_line_Orbit_dynamic line = moonSys.GetComponent<Modified_line_Orbit_dynamic>();
        Assert.True(Host.RunUntil(() => line.slope == 12, 5));
        Host.Step();
        Vector3 offset = P(moonSys) - P(earthSys);
        // The +180 maps an offset on the −x side to the tilt. For example, r·(−cos 12°, −sin 12°)
        // gives atan2 = −168°, and −168 + 180 = 12.
        Assert.Equal(12, Mathf.Atan2(offset.y, offset.x) * Mathf.Rad2Deg + 180, 3);
        // With the orbit radius of 0.52, the highest point of the drawn orbit line is 0.52·sin 12°
        // ≈ 0.108.
        Assert.Equal(0.52f * Mathf.Sin(12 * Mathf.Deg2Rad), line.orbitLine.points3.Max(p => p.y), 3);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void Key6ShrinksToRealScaleAtTheTableRowAndFollowsTheEarth()
    {
        Scene6();
        // A press that does not move turns nothing.
        Input.PressMouse(0, new Vector2(900, 100));
        Host.Step();
        Input.ReleaseMouse(0);
        Assert.True(Quaternion.identity == cam.transform.rotation);
        Engine.Key("8");
        Engine.Key("6");
        Assert.Null(GameObject.Find("Cone") ?? GameObject.Find("MoonCone"));
        Assert.True(Host.RunUntil(() => blinkImage.GetComponent<UI2DSprite>().enabled, 15));
        // The earth is placed at table row 51864 scaled by 0.05, and the moon is placed relative
        // to it at the same row scaled by 0.17.
        Assert.Equal(data.EarthPosiData3[51864] * 0.05f, P(earthSys));
        Assert.Equal(P(earthSys) + data.MoonPosiData3[51864] * 0.17f, P(moonSys));
        Assert.Equal(earthSys.transform, cam.transform.parent);
        Assert.Null(GameObject.Find("Grid") ?? GameObject.Find("VectorCanvas3D"));

        // Re-enabled, the orbit takes the camera's new distance: a drag keeps it 3 from the earth.
        Quaternion turn = cam.transform.rotation;
        Input.PressMouse(0, new Vector2(900, 100));
        Host.Step();
        Input.mousePosition = new Vector2(950, 100);
        Host.Step();
        Input.ReleaseMouse(0);
        Assert.False(turn == cam.transform.rotation);
        // After the drag the camera stays 3 from the earth, its new distance, rather than
        // returning to its old one.
        Assert.Equal(3, Vector3.Distance(P(cam), P(earthSys)), 3);
        Assert.Empty(Host.Errors);
    }

    [Theory]
    [InlineData("7", "2011-11-01", "2011-12-10 06:30", 22, 13, 210)]
    [InlineData("9", "2012-04-20", "2012-06-04 02:30", 16, 3, 6)]
    public void EclipseKeysJumpThenSlowDownInTwoStagesAndBackToFullSpeed(string key, string jump, string watch, int hold, float pitch, float yaw)
    {
        Scene6();
        Engine.Key(key);
        TimeText text = clock.GetComponent<TimeText>();
        Assert.Equal(DateTime.Parse(jump), text.displayText.Date);
        Assert.Equal(key == "7", trail.activeSelf);
        DateTime slow = DateTime.Parse(watch);
        Assert.True(Host.RunUntil(() => TimeControl.timeScale == 0.01f, 30));
        Assert.InRange(text.displayText, slow, slow.AddHours(3));
        Assert.True(Quaternion.Euler(pitch, yaw, 0) * Vector3.forward == cam.transform.forward);
        Assert.True(Host.RunUntil(() => TimeControl.timeScale == 0.005f, 10));
        // The 0.005 stage must begin 7 to 7.2 displayed hours after the watch time.
        Assert.InRange(text.displayText, slow.AddHours(7), slow.AddHours(7.2));
        float start = Time.time;
        Assert.True(Host.RunUntil(() => TimeControl.timeScale == 0.01f, 30));
        Assert.Equal(hold, Time.time - start, 1);
        Assert.True(Host.RunUntil(() => TimeControl.timeScale == 1, 3));
        // The last stage, back up to full speed, ends 2 seconds after the hold.
        Assert.Equal(hold + 2, Time.time - start, 1);
        Assert.Empty(Host.Errors);
    }

    GameObject sun, moon, earth, person, lines, button;
    UIScrollBar barV, barH;

    /// <summary>
    /// The collider radius of 1 times the uniform scale gives a world radius equal to the scale.
    /// This is why the later checks use 2 for the sun, 0.5 for the moon and 1.333 for the earth.
    /// </summary>
    static GameObject Body(string name, float x, float scale, string layer)
    {
        GameObject go = Engine.Obj(name, null, LayerMask.NameToLayer(layer));
        go.transform.position = new Vector3(x, 0, 0);
        go.transform.localScale = Vector3.one * scale;
        go.Add<SphereCollider>().radius = 1;
        return go;
    }

    static UIScrollBar Bar(string name)
    {
        UIScrollBar b = Engine.Obj(name).Add<UIScrollBar>();
        b.gameObject.Add<scrollBarSpriteMarker>().markedPart = Engine.Obj("fill").Add<UISprite>().gameObject;
        return b;
    }

    // Scene 4: sun, moon, earth and observer, two bars, a button sending messages to the line manager.
    void Scene4(params string[] messages)
    {
        Engine.Scene(5, () =>
        {
            sun = Body("sun", 0, 2, "sun");
            moon = Body("moon", 10, 0.5f, "moon");
            earth = Body("earth", 14, 1.333f, "earth");
            person = Body("person", 0, 0.1f, "Default");
            lineManager_scene_4 m = (lines = Engine.Obj("lineManager")).Add<lineManager_scene_4>();
            (m.sun, m.moon, m.earth, m.person) = (sun, moon, earth, person);
            moveManager mm = Engine.Obj("moveManager").Add<moveManager>();
            (mm.moon, mm.earth, mm.person, mm.girl) = (moon, earth, person, Engine.Obj("girl", person));
            mm.scrollVertical = barV = Bar("vertical");
            mm.scrollHorizontal = barH = Bar("horizontal");
            button = Engine.Obj("button");
            foreach (string message in messages)
            {
                UIButtonMessage b = button.Add<UIButtonMessage>();
                (b.target, b.functionName) = (lines, message);
            }
        });
        Host.Step();
    }

    VectorLine Line(string suffix = "")
    {
        // Reads a private field by name through reflection. A suffix with no matching field makes
        // GetField return null, so the GetValue call throws.
        return (VectorLine)typeof(lineManager_scene_4).GetField("vectorLine" + suffix, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(lines.GetComponent<lineManager_scene_4>());
    }

    [Fact]
    public void Scene4ButtonDrawsTangentLinesThatGrowFadeInAndFollowTheBars()
    {
        Scene4("drawAllLines", "colorLineLerp");
        Engine.Tap(button);
        Host.Run(0.5f);
        // Half a second in, the alpha is about halfway through its fade.
        Assert.InRange(Line().color.a, 0.4f, 0.6f);
        Assert.InRange(Line().points3[1].x, 1f, 10f);
        Host.Run(3);
        Assert.All(new[] { "", "2", "_cross", "_cross2", "_person", "_person2" }, n => Assert.Equal(1, Line(n).color.a));
        // Umbra lines reach the earth; penumbra lines touch sun and moon and, hitting nothing, run 0.7 on.
        foreach (VectorLine l in new[] { Line(), Line("2") })
            Assert.Equal(1.333f, Vector3.Distance(l.points3[1], P(earth)), 3);
        foreach (VectorLine l in new[] { Line("_cross"), Line("_cross2") })
        {
            Vector3 a = l.points3[0], dir = (l.points3[1] - a).normalized;
            // A dot product of zero means the line's start is the foot of the perpendicular from
            // the sun's centre at the origin.
            Assert.Equal(0, Vector3.Dot(a, dir), 4);
            Assert.Equal(0.5f, Vector3.Cross(P(moon) - a, dir).magnitude, 4);
            Assert.Equal(1.7f * Mathf.Sqrt(100 - 6.25f), Vector3.Distance(a, l.points3[1]), 3);
        }
        // The observer stands on top of the earth; a sight line ends on the moon.
        Assert.True(new Vector3(14, 1.333f, 0) == Line("_person").points3[0]);
        Assert.Equal(0.5f, Vector3.Distance(Line("_person2").points3[1], P(moon)), 4);

        Vector3 umbraStart = Line().points3[0];
        barH.value = 1;
        barV.value = 0.25f;
        Host.Step();
        Assert.NotEqual(umbraStart, Line().points3[0]);
        Assert.True(P(person) == Line("_person").points3[0]);
        // Off the axis the sight lines turn with the observer and stay tangent to the sun.
        foreach (VectorLine l in new[] { Line("_person"), Line("_person2") })
            Assert.Equal(2, Vector3.Cross(P(sun) - l.points3[0], (l.points3[1] - l.points3[0]).normalized).magnitude, 3);
        Assert.Empty(Host.Errors);
    }

    [Theory]
    [InlineData(0.5f, 0.5f, 12.667f, 0f, 10.16697f)]
    [InlineData(1f, 0.2f, 14f, -1.333f, 10.066788f)]
    public void ScrollBarsMoveTheObserverAroundTheEarthAndTheMoonAlongX(float vertical, float horizontal, float x, float y, float moonX)
    {
        Scene4();
        barV.value = vertical;
        barH.value = horizontal;
        Host.Step();
        Assert.True(new Vector3(x, y, 0) == P(person));
        Assert.True(Quaternion.Euler(90 - y / 0.016f, -90, 0) * Vector3.forward == person.transform.Find("girl").localRotation * Vector3.forward);
        Assert.True(new Vector3(moonX, 0, 0) == P(moon));
    }

    [Theory]
    [InlineData(true, 0.497f, 0.5f, 86)]
    [InlineData(true, 0.49f, 0.49f, 84)]
    [InlineData(false, 0.497f, 0.497f, 85)]
    public void VerticalBarSnapsToTheMiddleAndTheFillFollows(bool vertical, float value, float snapped, int size)
    {
        Scene4();
        UIScrollBar b = vertical ? barV : barH;
        b.value = value;
        scrollBarSpriteMarker marker = b.GetComponent<scrollBarSpriteMarker>();
        (vertical ? (Action)marker.spriteMarkingVertical : marker.spriteMarkingHorizontal)();
        UISprite fill = marker.markedPart.GetComponent<UISprite>();
        Assert.Equal((snapped, size), (b.value, vertical ? fill.height : fill.width));
    }

    GameObject rig, cameras, moonMount;

    // Scene 3's camera rig: overview inset, three close views with turn markers, the moon on its angle orbit.
    void Views()
    {
        Engine.Scene(4, () =>
        {
            moonSys = Posed("moonSystem", null, new Vector3(4, 0, 0));
            Orbit_particularAngle orbit = moonSys.Add<Orbit_particularAngle>();
            (orbit.centerObject, orbit.TargetAngle, orbit.period) = (Engine.Obj("earth"), 90, 6);
            moonMount = Engine.Obj("ObjectForMoonRotation", moonSys);
            cameras = Engine.Obj("Cameras");
            Engine.Obj("VectorCanvas3D");
            GameObject overview = Posed("defaultViewCamera", null, new Vector3(0, 10, -20), new Vector3(30, 0, 0));
            overview.Add<Camera>().rect = new Rect(1, 0.7f, 0.3f, 0.3f);
            (rig = Posed("viewCamera", cameras, overview.transform.position, new Vector3(30, 0, 0))).Add<Camera>();
            ViewChange v = rig.Add<ViewChange>();
            (v.movingSpeed, v.subCameraEmergeSpeed, v.defaultViewCamera, v.moonSystem, v.cameras, v.ObjectForMoonRotation) = (1, 1, overview, moonSys, cameras, moonMount);
            v.earth_DayTimeViewCamera = Posed("day", null, new Vector3(-3, 0, 0), new Vector3(0, 90, 0));
            v.earth_NightTimeViewCamera = Posed("night", null, new Vector3(3, 0, 0), new Vector3(0, -90, 0));
            v.moon_ViewCamera = Posed("moonView", moonMount, new Vector3(4, 0, -1));
            v.Marker_earth_DayTimeViewCamera = Posed("dayMark", null, default, new Vector3(10, 60, 0));
            v.Marker_earth_NightTimeViewCamera = Posed("nightMark", null, default, new Vector3(10, -60, 0));
            v.Marker_moon_ViewCamera = Posed("moonMark", null, default, new Vector3(20, 10, 0));
        });
        // Two steps before any test key, so the rig settles before its starting mask and positions
        // are read.
        Host.Step(2);
    }

    [Theory]
    [InlineData("a")]
    [InlineData("b")]
    [InlineData("c")]
    public void ViewKeyGoesToItsCloseViewAndBackTogglingTheLayersTwice(string key)
    {
        Views();
        Assert.Equal(LayerMask.NameToLayer("lines"), GameObject.Find("VectorCanvas3D").layer);
        Camera camera = rig.GetComponent<Camera>(), overview = GameObject.Find("defaultViewCamera").GetComponent<Camera>();
        int mask = camera.cullingMask, bits = 0;
        foreach (string layer in new[] { "lines", "earthShadow", "moonShadow" })
            bits |= 1 << LayerMask.NameToLayer(layer);
        Transform home = overview.transform, view = GameObject.Find(key == "a" ? "day" : key == "b" ? "night" : "moonView").transform;

        Engine.Key(key);
        Assert.Equal(mask ^ bits, camera.cullingMask);
        Assert.True(Host.RunUntil(() => overview.rect.x == 0.7f, 10));
        Assert.True(P(rig) == view.position && rig.transform.rotation == view.rotation);
        Assert.Equal(key == "c" ? moonMount.transform : cameras.transform, rig.transform.parent);
        Host.Run(1.5f);
        // The test expects view a to leave the moon at z = 0 and the other views to put it at z =
        // 4, its orbit radius.
        Assert.Equal(key == "a" ? 0 : 4, P(moonSys).z, 3);
        // Another view's key is not taken while this view is shown.
        Engine.Key(key == "c" ? "b" : "c");
        Host.Run(2);
        Assert.True(P(rig) == view.position && camera.cullingMask == (mask ^ bits));

        Engine.Key(key);
        Assert.Equal(cameras.transform, rig.transform.parent);
        Assert.True(Host.RunUntil(() => overview.rect.x == 1, 10));
        Assert.True(P(rig) == home.position && rig.transform.rotation == home.rotation);
        Assert.Equal(mask, camera.cullingMask);
        Assert.Equal(0, P(moonSys).z, 3);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void KeyMFliesTheCameraToTheEarthViewWithTheMoonHeld()
    {
        // The sun is placed at (−50, 0, 0).
        GameObject earth = null, shadow = null, flare = null;
        Engine.Scene(4, () =>
        {
            GameObject sun = Posed("sun", null, new Vector3(-50, 0, 0));
            earth = Engine.Obj("earth");
            flare = Engine.Obj("flare");
            moonSys = Posed("MoonSystem", null, new Vector3(4, 0, 0));
            (moonSys.Add<Modified_Orbit>().centerObject, Orbit(moonSys).period) = (earth, 6);
            (shadow = Engine.Obj("earthShadow")).Add<LookAt_Sun>().Sun = sun;
            cam = Posed("Main Camera", null, new Vector3(0, 10, -20), new Vector3(30, 0, 0));
            CameraMovement m = cam.Add<CameraMovement>();
            (m.LookTarget, m.EndPosition) = (earth, new Vector3(0, 2, -6));
            CameraMovement2 m2 = cam.Add<CameraMovement2>();
            (m2.moon, m2.LookAtMark, m2.LookAtTarget, m2.EndPosition) = (moonSys, earth, earth, m.EndPosition);
            flare.Add<FlareRotation>().target = cam.transform;
        });
        Engine.Key("m");
        Assert.False(Orbit(moonSys).enabled);
        // The camera must reach the end position (0, 2, −6) within 3 seconds.
        Assert.True(Host.RunUntil(() => P(cam) == new Vector3(0, 2, -6), 3));
        Host.Step();
        // Earth and flare sit at the origin.
        Assert.True(cam.transform.forward == -P(cam).normalized && flare.transform.forward == P(cam).normalized);
        // The earth's shadow points along +x, away from the sun on the −x side.
        Assert.True(shadow.transform.forward == Vector3.right);
        Engine.Key("m");
        Assert.True(Orbit(moonSys).enabled);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void KeyMTogglingBackStopsTurningTheCameraToTheEarth()
    {
        Engine.Scene(4, () =>
        {
            GameObject earth = Engine.Obj("earth");
            moonSys = Posed("MoonSystem", null, new Vector3(4, 0, 0));
            (moonSys.Add<Modified_Orbit>().centerObject, Orbit(moonSys).period) = (earth, 6);
            CameraMovement2 m2 = (cam = Posed("Main Camera", null, new Vector3(0, 10, -20))).Add<CameraMovement2>();
            (m2.moon, m2.LookAtMark, m2.LookAtTarget, m2.EndPosition) = (moonSys, earth, earth, new Vector3(0, 2, -6));
        });
        Engine.Key("m");
        Host.Run(3);
        Assert.True(cam.transform.forward == -P(cam).normalized);
        Engine.Key("m");
        // The rotation is reset after the second press; it must still be the identity a step
        // later, so nothing turns the camera toward the earth any more.
        cam.transform.rotation = Quaternion.identity;
        Host.Step();
        Assert.True(Orbit(moonSys).enabled && cam.transform.rotation == Quaternion.identity);
    }
}

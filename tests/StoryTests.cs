/*
 * Builds the scene-1 story fixture in code and drives it with simulated time, mouse presses, taps
 * on the content object and two-finger pinches. Scene1 wires every field that the story, UI,
 * orbit, scale, line and camera components read, and keeps the objects the assertions need in
 * fields. At(int) reads the current story step from whichever step label is active, and Pinch
 * feeds one frame of two touches followed by one frame of none. Each test calls Scene1 and then
 * advances the host before acting, so the fields are filled in before they are read.
 */
using System.Reflection;
using UnityEngine;
using Vectrosity;
using Xunit;

// The scene 1 story (the Earth, the Moon and the Sun).
public class StoryTests
{
    /// <summary>
    /// Filled in only inside the Scene1 lambda, so these stay null until that scene has been built.
    /// </summary>
    visualNovelFunction_scene_1 story;
    visualNovelUI ui;
    changeSolarScale scale;
    GameObject content, sun, earthSys, moonSys, earth, moon, cam, toy;
    /// <summary>
    /// The OrbitFor1 components on the Earth and Moon systems, read back after the loop in Scene1
    /// has added them.
    /// </summary>
    OrbitFor1 earthRun, moonRun;

    /// <summary>
    /// Every object made here carries a TweenAlpha, so callers can read it back with GetComponent.
    /// It is left disabled, so it does not play until the code under test enables it; the first
    /// test checks that Arrow's tween is enabled once step 2 is reached.
    /// </summary>
    static T Tweened<T>(string name, GameObject parent = null) where T : Component
    {
        GameObject go = Engine.Obj(name, parent);
        go.Add<TweenAlpha>().enabled = false;
        return go.Add<T>();
    }

    /// <summary>
    /// Used for views and targets whose world position the code under test later copies or moves
    /// to.
    /// </summary>
    static GameObject At(string name, Vector3 position, GameObject parent = null)
    {
        GameObject go = Engine.Obj(name, parent);
        go.transform.position = position;
        return go;
    }

    /// <summary>
    /// Builds everything inside Engine.Scene(2, ...), so the assignments to the test's fields
    /// happen when that lambda runs.
    /// </summary>
    void Scene1()
    {
        Engine.Scene(2, () =>
        {
            GameObject container = Engine.Obj("FunctionContainer");
            // The container stored here is the one the state machine drives; the second test swaps
            // it for an older container.
            GameManager manager = Engine.Obj("GameManager").Add<GameManager>();
            (manager.functionContainer, manager.menuPanel) = (container, Engine.Obj("Menu").Add<UIPanel>());
            manager.nextBtn = Engine.Obj("Next");
            manager.prevBtn = Engine.Obj("Prev");
            // Each button gets a sprite, a UIButton and a BoxCollider.
            foreach (GameObject b in new[] { manager.nextBtn, manager.prevBtn })
            {
                b.Add<UISprite>();
                b.Add<UIButton>();
                b.Add<BoxCollider>();
            }

            // The Sun is at the origin, the Earth system 20 along x and the Moon system 24, which
            // puts the Moon 4 from the Earth system.
            sun = At("Sun", Vector3.zero);
            earthSys = At("EarthSystem", new Vector3(20, 0, 0));
            moonSys = At("MoonSystem", new Vector3(24, 0, 0));
            earth = Engine.Obj("Earth", earthSys);
            moon = Engine.Obj("Moon", moonSys);
            // The Earth's static line orbit is centred on the Sun and the Moon's dynamic one on
            // the Earth system.
            earth.Add<Modified_line_Orbit_static>().Target = sun;
            moon.Add<Modified_line_Orbit_dynamic>().Target = earthSys;
            foreach (GameObject sys in new[] { earthSys, moonSys })
            {
                // Each system gets a disabled Modified_Orbit with period 6 and an OrbitFor1 with
                // period 60, both around the same centre: the Sun for Earth and the Earth system
                // for Moon.
                Modified_Orbit orbit = sys.Add<Modified_Orbit>();
                (orbit.centerObject, orbit.period, orbit.enabled) = (sys == earthSys ? sun : earthSys, 6, false);
                OrbitFor1 run = sys.Add<OrbitFor1>();
                (run.centerObject, run.period) = (orbit.centerObject, 60);
            }
            (earthRun, moonRun) = (earthSys.GetComponent<OrbitFor1>(), moonSys.GetComponent<OrbitFor1>());
            // The camera starts at (0, 30, -10); SolarView copies this spot, and the camera tests
            // expect the camera to end exactly there.
            cam = At("Main Camera", new Vector3(0, 30, -10));
            cam.Add<Camera>().tag = "MainCamera";

            planetAndCameraControl control = Engine.Obj("PlanetAndCamera").Add<planetAndCameraControl>();
            (control.earthSystem, control.moonSystem, control.movingCamera) = (earthSys, moonSys, cam.transform);
            control.solarSystemView = At("SolarView", cam.transform.position).transform;
            control.blackBackgroundPanel = Tweened<UIPanel>("Black").gameObject;
            control.script = Tweened<UIPanel>("Script").gameObject;
            control.arrowSprite_earthSystem = Tweened<TweenScale>("Arrow").gameObject;
            control.arrowLabel_earthSystem = Tweened<TweenScale>("ArrowLabel").gameObject;

            // Toys sit at 0, 8 and 9.5 on x, so the Earth toy is 8 from the Sun toy and the Moon
            // toy 1.5 from the Earth toy; step 5 asserts line-orbit radii of 8 and 1.5.
            scale = Engine.Obj("Scale").Add<changeSolarScale>();
            (scale.sun, scale.earth, scale.moon, scale.earthSystem, scale.moonSystem) = (sun, earth, moon, earthSys, moonSys);
            (scale.movingCamera, scale.cameraMovingSpeed) = (cam, 1);
            scale.sun_Toy = At("SunToy", Vector3.zero);
            scale.earth_Toy = At("EarthToy", new Vector3(8, 0, 0));
            scale.moon_Toy = At("MoonToy", new Vector3(9.5f, 0, 0));
            // Step 5 expects the camera to end on this view's position.
            scale.solarView_Toy = At("ToyView", new Vector3(0, 15, -5));
            scale.floatingUIPanel = Tweened<UIPanel>("Floating").gameObject;

            drawLine line = Engine.Obj("Line").Add<drawLine>();
            (line.sun, line.earth, line.moon) = (sun.transform, earth.transform, moon.transform);
            // The Period label starts at alpha 0 and its tween runs from 0 to 1; the first test
            // expects alpha 1 by step 8.
            TweenAlpha period = Tweened<UILabel>("Period").GetComponent<TweenAlpha>();
            (period.from, period.to, period.GetComponent<UILabel>().alpha) = (0, 1, 0);
            Engine.Obj("Labels").Add<labelSystem>().yearLabelTween = period;

            ui = Engine.Obj("VisualNovel").Add<visualNovelUI>();
            // Twelve labels, one for each step, with the text "Step 1" to "Step 12"; At(n) reads
            // labels[n - 1].
            ui.labels = new UILabel[12];
            for (int i = 0; i < 12; i++)
            {
                ui.labels[i] = Engine.Obj("Label" + i, ui.gameObject).Add<UILabel>();
                ui.labels[i].text = "Step " + (i + 1);
                ui.labels[i].gameObject.Add<TypewriterEffect>().enabled = false;
            }
            ui.touchPanel = Tweened<UIPanel>("TouchPanel").gameObject;
            Tweened<UISprite>("Circle", ui.touchPanel);
            Tweened<UISprite>("Finger", ui.touchPanel);
            content = Engine.Obj("Content");
            // Engine.Tap(content) sends "visualNovelStateMachine" to the VisualNovel object; this
            // is the tap that moves the story on.
            UIButtonMessage message = content.Add<UIButtonMessage>();
            (message.target, message.functionName) = (ui.gameObject, "visualNovelStateMachine");

            story = container.Add<visualNovelFunction_scene_1>();
            (story.visualNovelUI, story.changeSolarScale, story.control, story.contentCollider) = (ui, scale, control, message);
            story.orbitControl = new[] { earthRun, moonRun };
            // Enlarge is placed at (20, 0, 0), the same position as the Earth system.
            story.uiCamera = Engine.Obj("UICamera").Add<Camera>();
            (story.cameraTransform, story.nomalTransform, story.enlargeTransform) = (cam.transform, control.solarSystemView, At("Enlarge", new Vector3(20, 0, 0)));
            story.novelScript = Tweened<UIPanel>("Novel").gameObject;
            (story.finalScript, story.SubPanel) = (Engine.Obj("Final").Add<UIPanel>(), Engine.Obj("Sub").Add<UIPanel>());
            story.finalScriptLabelAnchor = Engine.Obj("FinalLabel").Add<UIAnchor>();
            (story.ta1, story.ta2) = (Tweened<UISprite>("Ta1").GetComponent<TweenAlpha>(), Tweened<UISprite>("Ta2").GetComponent<TweenAlpha>());
            story.tutorial1 = Tweened<UIPanel>("Enlarge hint").GetComponent<TweenAlpha>();
            story.tutorial = Tweened<UIPanel>("Reduce hint").GetComponent<TweenAlpha>();
            story.tutorial2 = Tweened<UISprite>("Touch icon").GetComponent<TweenAlpha>();
            story.speedBtn = Engine.Obj("Speed");
            story.speedLabel = Engine.Obj("SpeedLabel").Add<UILabel>();
            // The drag component points back at the story and at the container that carries it.
            story.drag = container.Add<TwoTouchDrag>();
            (story.drag.scene, story.drag.go) = (story, container);

            // When the intro typewriter finishes, it calls the story's FinishInitialLabel by name,
            // so that method name must stay in step with the story class.
            UILabel intro = Engine.Obj("Intro").Add<UILabel>();
            intro.text = "Long ago";
            intro.gameObject.Add<TypewriterEffect>().onFinished.Add(new EventDelegate(story, "FinishInitialLabel"));
        });
    }

    /// <summary>
    /// The second touch moved by (-20, -20) this frame, from (320, 320) to (300, 300). Its distance
    /// to the first touch therefore drops from about 311 to about 283, which closes the pinch. The
    /// empty frame that follows ends the gesture.
    /// </summary>
    static void Pinch()
    {
        Input.SetTouches(new Touch { position = new Vector2(100, 100) }, new Touch { position = new Vector2(300, 300), deltaPosition = new Vector2(-20, -20) });
        Host.Step();
        Input.SetTouches();
        Host.Step();
    }

    /// <summary>
    /// True when the label for the given step, counted from 1, is active.
    /// </summary>
    bool At(int step)
    {
        return ui.labels[step - 1].gameObject.activeSelf;
    }

    [Fact]
    public void TapsAndPinchesWalkTheStoryToTheFinalScriptWindow()
    {
        Scene1();
        // Two seconds in, the Earth orbit is still disabled; a press and release at the screen
        // centre, followed by 1.6 s, enables it and shows step 1.
        Host.Run(2f);
        Assert.False(earthSys.GetComponent<Modified_Orbit>().enabled);
        Input.PressMouse(0, new Vector2(640, 360));
        Host.Step();
        Input.ReleaseMouse(0);
        Host.Run(1.6f);
        Assert.True(earthSys.GetComponent<Modified_Orbit>().enabled);
        Assert.True(At(1));

        // A tap right after entering a step does not advance; after 1 s the next tap moves to step
        // 2.
        Engine.Tap(content);
        Assert.True(At(1));
        Host.Run(1f);
        Engine.Tap(content);
        Assert.True(At(2));
        Assert.True(GameObject.Find("Arrow").GetComponent<TweenAlpha>().enabled);
        // A pinch straight away leaves step 2. After 2.5 s the enlarge hint is fully shown and the
        // next pinch moves to step 3.
        Pinch();
        Assert.True(At(2));
        Host.Run(2.5f);
        Assert.Equal(1, story.tutorial1.GetComponent<UIPanel>().alpha);
        Pinch();
        Assert.True(At(3));
        Host.Run(3f);
        Pinch();
        Assert.True(At(4));

        // Step 5 arrives after 5 s with no input; by then the Earth system sits on the Earth toy
        // and the camera on the toy view.
        Host.Run(5f);
        Assert.True(At(5));
        Assert.True(new Vector3(8, 0, 0) == earthSys.transform.position);
        Assert.True(scale.solarView_Toy.transform.position == cam.transform.position);
        Assert.Equal(8, earth.GetComponent<Modified_line_Orbit_static>().radius, 3);
        Assert.Equal(1.5f, moon.GetComponent<Modified_line_Orbit_dynamic>().radius, 3);

        Engine.Tap(content);
        Host.Run(4f);
        // Reads drawLine's private instance field named "line" through reflection, so renaming
        // that field breaks this lookup.
        VectorLine line = (VectorLine)typeof(drawLine).GetField("line", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(drawLine.instance);
        Assert.Equal(1, line.color.a);
        Engine.Tap(content);
        Assert.True(At(7));
        Host.Run(4f);
        Assert.True(At(8));
        Assert.Equal(1, GameObject.Find("Period").GetComponent<UILabel>().alpha);
        Assert.InRange(earthRun.pi, 0.5078191f, 0.53f);
        // The line's points are the Sun, Earth and Moon positions in that order.
        Assert.Equal(new[] { sun.transform.position, earth.transform.position, moon.transform.position }, line.points3);

        Host.Run(1f);
        Engine.Tap(content);
        Host.Run(1f);
        Engine.Tap(content);
        // Step 10 shows the speed button; one SpeedUp turns the label to "X 2", and by step 11 the
        // button is hidden again.
        Assert.True(At(10) && story.speedBtn.activeSelf);
        story.SpeedUp();
        Assert.Equal("X 2", story.speedLabel.text);
        Host.Run(6f);
        Assert.True(At(11) && !story.speedBtn.activeSelf);
        Assert.InRange(earthRun.pi, 2 * Mathf.PI, 6.33f);

        Host.Run(1f);
        Engine.Tap(content);
        Assert.True(At(12));
        Host.Run(1f);
        Engine.Tap(content);
        // The last tap shows the final script at full alpha; CloseFinalBoard hides it, and no
        // errors may have been logged along the way.
        Assert.Equal(1, story.finalScript.alpha);
        Assert.True(story.finalScript.gameObject.activeSelf);
        GameManager.instance.CloseFinalBoard();
        Assert.False(story.finalScript.gameObject.activeSelf);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheOlderContainerRunsItsPhasesThroughTheSameStateMachine()
    {
        Scene1();
        GameObject old = null;
        // Built after Scene1, so it can reuse that scene's UI and novel panel, then made the
        // manager's active container.
        Host.Build(() =>
        {
            old = Engine.Obj("OldContainer");
            functionContainer c = old.Add<functionContainer>();
            (c.visualNovelUI, c.initialScript, c.novelScript) = (ui, Tweened<UIPanel>("Initial").gameObject, story.novelScript);
        });
        GameManager.instance.functionContainer = old;
        Host.Run(1f);
        Input.PressMouse(0, Vector2.zero);
        Host.Step();
        Input.ReleaseMouse(0);
        // Pressing at (0, 0) and waiting 2.5 s reaches step 1 with the first label component
        // itself disabled; each tap followed by 1 s then moves on one step, through step 4.
        Host.Run(2.5f);
        Assert.True(At(1) && !ui.labels[0].enabled);
        for (int step = 2; step <= 4; step++)
        {
            Engine.Tap(content);
            Host.Run(1f);
            Assert.True(At(step));
        }
    }

    /// <summary>
    /// ShowTouchIcon(step) holds the state machine back for a time that depends on the step. For
    /// example, with step 6 the call at 2.9 s still leaves step 1, and the call at 3.1 s moves past
    /// it.
    /// </summary>
    [Theory]
    [InlineData(2, 0f, 0f)]
    [InlineData(3, 0f, 0f)]
    [InlineData(6, 2.9f, 3.1f)]
    [InlineData(5, 0.4f, 0.6f)]
    public void ShowTouchIconUnlocksAtOnceForSteps2And3After3SecondsFor6AndHalfASecondOtherwise(int step, float before, float after)
    {
        Scene1();
        Host.Step();
        story.ShowTouchIcon(step);
        // When before is 0, the locked check is skipped and the state machine is called right
        // away.
        if (before > 0)
        {
            Host.Run(before);
            ui.visualNovelStateMachine();
            Assert.True(At(1));
        }
        Host.Run(after - before);
        ui.visualNovelStateMachine();
        Assert.False(At(1));
    }

    /// <summary>
    /// After 80 s each run has settled within 0.021 above its limit, and starting the same run
    /// again for 5 frames must leave the value unchanged.
    /// </summary>
    [Theory]
    [InlineData("moon", "month", 6.7910047f)]
    [InlineData("moon", "year", 84.00596f)]
    [InlineData("earth", "month", 0.5078191f)]
    [InlineData("earth", "year", 2 * Mathf.PI)]
    public void MonthAndYearRunsStopAtTheirAnglesAndKeepThem(string planet, string run, float limit)
    {
        Scene1();
        Host.Step();
        OrbitFor1 orbit = planet == "moon" ? moonRun : earthRun;
        orbit.StartCoroutine(orbit.Orbit(planet, run));
        Host.Run(80f);
        Assert.InRange(orbit.pi, limit, limit + 0.021f);
        float pi = orbit.pi;
        orbit.StartCoroutine(orbit.Orbit(planet, run));
        Host.Step(5);
        Assert.Equal(pi, orbit.pi);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheCameraEasesBackToTheSolarSystemViewAndEndsThere()
    {
        Scene1();
        Host.Step();
        cam.transform.position = new Vector3(20, 2.5f, 0);
        // Starting from (20, 2.5, 0), after 0.3 s the camera is partway back along x; after 1.5 s
        // it is on the solar view. Unity's Vector3 == compares within a small tolerance.
        planetAndCameraControl.instance.StartCoroutine(planetAndCameraControl.instance.goToTheSolarSystemView());
        Host.Run(0.3f);
        Assert.InRange(cam.transform.position.x, 10f, 19.99f);
        Host.Run(1.2f);
        Assert.True(cam.transform.position == new Vector3(0, 30, -10));
    }

    [Fact]
    public void SpeedUpCyclesThroughX1X2X5X10AndLeavesOtherSpeeds()
    {
        Scene1();
        Host.Step();
        string seen = "";
        // Each SpeedUp appends the label and the Moon run's time, giving the cycle 2, 5, 10, then
        // back to 1.
        for (int i = 0; i < 4; i++)
        {
            story.SpeedUp();
            seen += story.speedLabel.text + "/" + moonRun.time + " ";
        }
        Assert.Equal("X 2/2 X 5/5 X 10/10 X 1/1 ", seen);
        // With the Earth run set to 3, a speed outside the cycle, SpeedUp changes neither run.
        earthRun.time = 3;
        story.SpeedUp();
        Assert.Equal((3f, 1f), (earthRun.time, moonRun.time));
    }

    [Fact]
    public void ThePinchAfterAKeyDrivenEarthViewEasesTheCameraBackToTheSolarView()
    {
        Scene1();
        Host.Step();
        // Holding "a" through 5.5 s of the Earth-view move ends the camera at (20, 2.5, 0).
        Input.Press("a");
        story.StartCoroutine(story.goToTheEarthSystemView());
        Host.Run(5.5f);
        Input.Release("a");
        Assert.True(cam.transform.position == new Vector3(20, 2.5f, 0));
        story.StartCoroutine(story.goToTheSolarSystemView());
        // A large pinch, with the second touch moving (-200, -200), held for 10 frames during the
        // solar-view move, returns the camera to (0, 30, -10).
        Input.SetTouches(new Touch { position = new Vector2(100, 100) }, new Touch { position = new Vector2(300, 300), deltaPosition = new Vector2(-200, -200) });
        Host.Step(10);
        Input.SetTouches();
        Assert.True(cam.transform.position == new Vector3(0, 30, -10));
    }

    [Fact]
    public void TheRealScaleMoveEndsOnTheViewThenTurnsToTheFinalOne()
    {
        Scene1();
        Host.Step();
        (scale.sun_Real, scale.earth_Real, scale.moon_Real) = (At("SunReal", Vector3.zero), At("EarthReal", new Vector3(40, 0, 0)), At("MoonReal", new Vector3(41, 0, 0)));
        (scale.solarView_Real, scale.solarView_Real_After) = (At("RealView", new Vector3(0, 60, -20)), At("AfterView", Vector3.zero));
        // Euler (18, 90, 0) comes back from the normalised lerp with its x off by a rounding step.
        scale.solarView_Real.transform.eulerAngles = new Vector3(18, 90, 0);
        scale.solarView_Real_After.transform.eulerAngles = new Vector3(90, 0, 0);
        scale.StartCoroutine(scale.goToOrbitScale());
        // RunUntil must see the camera's rotation reach AfterView's within its limit of 10;
        // Unity's Quaternion == also compares within a tolerance. At that point the Earth system
        // is on EarthReal and the camera on RealView's position.
        Assert.True(Host.RunUntil(() => cam.transform.rotation == scale.solarView_Real_After.transform.rotation, 10));
        Assert.True(new Vector3(40, 0, 0) == earthSys.transform.position && cam.transform.position == new Vector3(0, 60, -20));
    }
}

/*
 * Drives the scene 2 story on a simulated device. Scene2 builds level 3 by hand, wiring the story,
 * its UI functions, the observer under an earth system at x = 10, the cameras and the light
 * buttons; the tests then tap, wait and drag. LookDown and Pixel turn points on the toy plane into
 * mouse positions, so a drag can move the observer around the earth. At reads the story's progress
 * from which of the four labels is active. The fields are filled inside the scene builder and read
 * by the tests afterwards.
 */
using UnityEngine;
using Xunit;

// The scene 2 story: light, shadows and the observer.
public class Scene2Tests
{
    visualNovelFunction_scene_2 story;
    UIFunctions_scene2 uiFunctions;
    visualNovelUI_Ver2 ui;
    GameObject content, observer, man, lightOff, lightOn;
    Camera mainCam;
    MeshRenderer earth;
    UISprite inset;

    static TweenAlpha Tween(string name)
    {
        GameObject go = Engine.Obj(name);
        go.Add<UISprite>();
        TweenAlpha t = go.Add<TweenAlpha>();
        // Tweens start disabled, so a test can tell when the story turns one on, as the touch icon
        // test does.
        t.enabled = false;
        return t;
    }

    void Scene2()
    {
        Engine.Scene(3, () =>
        {
            GameObject container = Engine.Obj("FunctionContainer");
            GameManager manager = Engine.Obj("GameManager").Add<GameManager>();
            manager.functionContainer = container;

            ui = Engine.Obj("VisualNovel").Add<visualNovelUI_Ver2>();
            // The four labels are the story's parts, whose active flags At reads; their
            // typewriters start disabled.
            ui.labels = new UILabel[4];
            for (int i = 0; i < 4; i++)
            {
                ui.labels[i] = Engine.Obj("Label" + i, ui.gameObject).Add<UILabel>();
                ui.labels[i].text = "Part " + (i + 1) + ": sunlight falls on the earth and the moon.";
                ui.labels[i].gameObject.Add<TypewriterEffect>().enabled = false;
            }
            content = Engine.Obj("Content");
            ui.contentCollider = content.Add<BoxCollider>();
            // The content button message starts with no target; the story points it at
            // ShowTutorial and then back to the novel UI, as the first test checks.
            content.Add<UIButtonMessage>();

            GameObject earthSystem = Engine.Obj("EarthSystem");
            // With the earth system at (10, 0, 0) and the observer 1.92 along local z, the
            // observer sits at world (10, 0, 1.92), the point every drag starts from.
            earthSystem.transform.position = new Vector3(10, 0, 0);
            observer = Engine.Obj("Observer", earthSystem);
            observer.transform.localPosition = new Vector3(0, 0, 1.92f);
            observer.SetActive(false);
            man = Engine.Obj("man_normal", observer);
            man.Add<BoxCollider>();
            GameObject head = Engine.Obj("Head", observer);
            // The head looks at a mark placed at (6, 0, 0), four units from the earth system's
            // centre.
            head.Add<LookAt>().Target = Engine.Obj("MoonMark").transform;
            head.GetComponent<LookAt>().Target.position = new Vector3(6, 0, 0);
            manImageChange face = Engine.Obj("Face").Add<manImageChange>();
            face.gameObject.Add<SpriteRenderer>();
            (face.ver, face.go, face.smileSprite, face.normalSprite) = (ui, head, new Sprite(), new Sprite());

            mainCam = Engine.Obj("Main Camera").Add<Camera>();
            mainCam.tag = "MainCamera";

            uiFunctions = container.Add<UIFunctions_scene2>();
            uiFunctions.visualNovelUI = ui;
            uiFunctions.ObjectForMoonRotation = Engine.Obj("MoonRotation");
            uiFunctions.ObjectForMoonRotation.Add<LookAt>().Target = earthSystem.transform;
            uiFunctions.SolarSystem_Toy = Engine.Obj("ToySystem");
            // Touch moving starts disabled; the drag tests enable it themselves, while the story
            // test drags without doing so.
            moon_Touch_Moving touch = uiFunctions.SolarSystem_Toy.Add<moon_Touch_Moving>();
            (touch.Observer, touch.enabled) = (observer, false);
            uiFunctions.Main_Light = Engine.Obj("Light");
            uiFunctions.Observer = observer;
            uiFunctions.Tutorial = Engine.Obj("Tutorial");
            uiFunctions.Tutorial.SetActive(false);
            (uiFunctions.lightButton_Off, uiFunctions.lightButton_On) = (lightOff = Engine.Obj("LightOff"), lightOn = Engine.Obj("LightOn"));
            foreach (GameObject button in new[] { lightOff, lightOn })
            {
                button.SetActive(false);
                UIButtonMessage m = button.Add<UIButtonMessage>();
                (m.target, m.functionName) = (container, "SceneStateMachine");
            }
            (uiFunctions.sunMat, uiFunctions.earthMat, uiFunctions.moonMat, uiFunctions.diffuse) = (new Material(), new Material(), new Material(), new Material());
            uiFunctions.SunMaterial = Engine.Obj("Sun");
            uiFunctions.Earth = Engine.Obj("Earth");
            uiFunctions.Moon = Engine.Obj("Moon");
            uiFunctions.SunMaterial.Add<MeshRenderer>().material = uiFunctions.sunMat;
            (earth = uiFunctions.Earth.Add<MeshRenderer>()).material = uiFunctions.earthMat;
            uiFunctions.Moon.Add<MeshRenderer>().material = uiFunctions.moonMat;
            // Flares and blockers start active and the shadows and planet camera inactive, so the
            // test can see the light steps switch flare1 and the moon blocker.
            foreach (string name in new[] { "Flare1", "Flare2", "Flare3", "ShadowEarth", "ShadowMoon", "BlockEarth", "BlockSun", "BlockMoon", "PlanetCamera" })
                Engine.Obj(name).SetActive(name.StartsWith("Flare") || name.StartsWith("Block"));
            (uiFunctions.flare1, uiFunctions.flare2, uiFunctions.flare3) = (GameObject.Find("Flare1"), GameObject.Find("Flare2"), GameObject.Find("Flare3"));
            (uiFunctions.blocker_earth, uiFunctions.blocker_sun, uiFunctions.blocker_moon) = (GameObject.Find("BlockEarth"), GameObject.Find("BlockSun"), GameObject.Find("BlockMoon"));
            // A single object serves as both shadows and the planet camera, so checking
            // Shadow_Earth covers all three fields.
            uiFunctions.Shadow_Earth = uiFunctions.Shadow_Moon = uiFunctions.planetLookingCamera = Engine.Obj("Shadows");
            uiFunctions.TutorialBtn = Engine.Obj("TutorialButton").Add<UISprite>();
            uiFunctions.TutorialBtn.gameObject.Add<BoxCollider>().enabled = false;
            uiFunctions.ObservCam = Engine.Obj("ObservCam").Add<Camera>();
            uiFunctions.AtmoCam = Engine.Obj("AtmoCam").Add<Camera>();
            uiFunctions.ObservCam.enabled = uiFunctions.AtmoCam.enabled = false;
            CameraViewSizeControl size = uiFunctions.AtmoCam.gameObject.Add<CameraViewSizeControl>();
            (size.root, size.cam) = (Engine.Obj("Root").Add<UIRoot>(), uiFunctions.AtmoCam);
            (size.sprite, size.black) = (inset = Engine.Obj("Inset").Add<UISprite>(), Engine.Obj("InsetFrame").Add<UISprite>());
            // The inset starts transparent; the first test expects it near alpha 1 two seconds
            // after the light returns.
            inset.alpha = 0;
            Scene2CameraAlphaControl atmo = uiFunctions.AtmoCam.gameObject.Add<Scene2CameraAlphaControl>();
            (atmo.Observer, atmo.Atmo, atmo.customShader) = (observer.transform, Engine.Obj("Atmosphere"), new Shader());
            atmo.Atmo.Add<Skybox>().material = new Material();

            story = container.Add<visualNovelFunction_scene_2>();
            (story.visualNovelUI, story.UIFunctions_scene3, story.contentCollider) = (ui, uiFunctions, ui.contentCollider);
            story.colliderBlocker = Engine.Obj("Blocker").Add<BoxCollider>();
            story.mainCam = mainCam.transform;
            story.initialScript = Tween("Initial").gameObject;
            story.novelScript = Tween("Novel").gameObject;
            (story.finalScript, story.subPanel) = (Engine.Obj("Final").Add<UIPanel>(), Engine.Obj("Sub").Add<UIPanel>());
            (story.ta1, story.ta2, story.ta3, story.ta4, story.tutorial2) = (Tween("Ta1"), Tween("Ta2"), Tween("Ta3"), Tween("Ta4"), Tween("TouchIcon"));
            UILabel intro = Engine.Obj("Intro").Add<UILabel>();
            intro.text = "Look up";
            // When the intro's typewriter finishes, it calls FinishInitialLabel on the story.
            intro.gameObject.Add<TypewriterEffect>().onFinished.Add(new EventDelegate(story, "FinishInitialLabel"));
        });
    }

    bool At(int step)
    {
        // True when label step is shown and the next one is hidden, wrapping to label 0 for step
        // 4; e.g. At(2) needs labels[1] active and labels[2] inactive.
        return ui.labels[step - 1].gameObject.activeSelf && !ui.labels[step % 4].gameObject.activeSelf;
    }

    /// <summary>Top-down view of the toy system, one unit of the plane per 72 pixels.</summary>
    void LookDown()
    {
        // Size 5 spans ten units over the view height, which matches Pixel's 72 pixels a unit when
        // that height is 720, with the camera straight above (10, 0).
        mainCam.orthographic = true;
        mainCam.orthographicSize = 5;
        mainCam.transform.position = new Vector3(10, 20, 0);
        mainCam.transform.eulerAngles = new Vector3(90, 0, 0);
    }

    static Vector2 Pixel(float x, float z)
    {
        // The centre pixel (640, 360) is the earth centre (10, 0); e.g. Pixel(10, 1.92) gives
        // (640, 498.24), the observer's start.
        return new Vector2(640 + (x - 10) * 72, 360 + z * 72);
    }

    void Drag(Vector2 from, Vector2 to)
    {
        // The press and the move happen in separate steps, so the press registers at the start
        // point before the pointer moves; the button is left held for the caller to release.
        Input.PressMouse(0, from);
        Host.Step();
        Input.mousePosition = to;
        Host.Step(3);
    }

    [Fact]
    public void LightThenShadowsThenTutorialAndTheObserversWaitingPoseMovesTheStoryOn()
    {
        Scene2();
        Host.Run(1f);
        // The atmosphere camera keeps the custom shader for every frame.
        Assert.Same(uiFunctions.AtmoCam.GetComponent<Scene2CameraAlphaControl>().customShader, uiFunctions.AtmoCam.ReplacementShader);
        Input.PressMouse(0, Vector2.zero);
        Host.Step();
        Input.ReleaseMouse(0);
        // Six seconds after the tap, the camera has moved to (6.4, 20, 1) with a 20 degree field
        // of view, and part 1 is up.
        Host.Run(6f);
        Assert.True(mainCam.transform.position == new Vector3(6.4f, 20, 1));
        Assert.Equal(20, mainCam.fieldOfView);
        Assert.True(At(1) && lightOff.activeSelf);

        // Light off brings part 2, the diffuse earth material and a hidden flare1; light on
        // restores earthMat and brings in the observer, shadows and the atmosphere camera.
        Engine.Tap(lightOff);
        Assert.True(At(2) && !lightOff.activeSelf);
        Assert.Same(uiFunctions.diffuse, earth.material);
        Assert.False(uiFunctions.flare1.activeSelf);
        Host.Run(3f);
        Engine.Tap(lightOn);
        Assert.True(At(3));
        Assert.Same(uiFunctions.earthMat, earth.material);
        Assert.True(observer.activeSelf && uiFunctions.flare1.activeSelf && uiFunctions.Shadow_Earth.activeSelf && uiFunctions.AtmoCam.enabled);
        Assert.False(uiFunctions.blocker_moon.activeSelf);
        Host.Run(2f);
        Assert.InRange(inset.alpha, 0.99f, 1.02f);

        Assert.Equal(("ShowTutorial", uiFunctions.gameObject), (content.GetComponent<UIButtonMessage>().functionName, content.GetComponent<UIButtonMessage>().target));
        // Tapping content now opens the tutorial and disables the content collider.
        Engine.Tap(content);
        Assert.True(uiFunctions.Tutorial.activeSelf);
        Assert.False(content.GetComponent<Collider>().enabled);

        LookDown();
        // Dragging the observer from its start to the centre line leaves it at local (-1.92, 0,
        // 0), the waiting pose that brings part 4 and hands the content button back to the novel
        // UI.
        Drag(Pixel(10, 1.92f), Pixel(10, 0));
        Assert.True((observer.transform.localPosition - new Vector3(-1.92f, 0, 0)).magnitude < 1e-3f);
        Assert.True(At(4));
        Assert.Equal(("visualNovelStateMachine", ui.gameObject), (content.GetComponent<UIButtonMessage>().functionName, content.GetComponent<UIButtonMessage>().target));
        Input.ReleaseMouse(0);
        Host.Step();
        // No errors may be logged anywhere in the run.
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// Every expected position lies 1.92 from the earth's centre, e.g. 1.536² + 1.152² = 3.6864 =
    /// 1.92²; a target at x = 4, six units off, leaves the observer where it started.
    /// </summary>
    [Theory]
    [InlineData(10, 3, 0, 1.92f)]
    [InlineData(10, -3, 0, -1.92f)]
    [InlineData(10, 1.152f, -1.536f, 1.152f)]
    [InlineData(4, 0, 0, 1.92f)]
    public void TheObserverIsDraggedAroundTheEarthWithinTheCharactersHeight(float x, float z, float localX, float localZ)
    {
        Scene2();
        Host.Step();
        observer.SetActive(true);
        uiFunctions.SolarSystem_Toy.GetComponent<moon_Touch_Moving>().enabled = true;
        LookDown();
        Drag(Pixel(10, 1.92f), Pixel(x, z));
        Assert.True((observer.transform.localPosition - new Vector3(localX, 0, localZ)).magnitude < 1e-3f, observer.transform.localPosition.ToString());
        Input.ReleaseMouse(0);
        Host.Step();
        // A second drag begun two units east of the centre, away from the observer, must not move
        // it.
        Drag(Pixel(12, 0), Pixel(10, 0));
        Assert.True((observer.transform.localPosition - new Vector3(localX, 0, localZ)).magnitude < 1e-3f);
    }

    [Fact]
    public void TheWaitingPoseMovesTheStoryOnOnceAndTheTouchIconShowsOnlyForState0()
    {
        Scene2();
        Host.Step();
        // Any state but 0 must leave the touch icon tween off, even after a full second.
        story.ShowTouchIcon(2);
        Host.Run(1f);
        Assert.False(story.tutorial2.enabled);
        story.ShowTouchIcon(0);
        Host.Run(0.6f);
        Assert.True(story.tutorial2.enabled);
        observer.SetActive(true);
        uiFunctions.SolarSystem_Toy.GetComponent<moon_Touch_Moving>().enabled = true;
        LookDown();
        // Dragging into the waiting pose moves the story to part 2; after UnLock, a further drag
        // from the pose must not advance it again.
        Drag(Pixel(10, 1.92f), Pixel(10, 0));
        Assert.True(At(2));
        ui.UnLock();
        Input.ReleaseMouse(0);
        Host.Step();
        Drag(Pixel(10, 0), Pixel(10, 0.1f));
        Assert.True(At(2));
    }
}

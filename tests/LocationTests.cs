/*
 * Builds scene 5 through Scene5.Build and checks how the observer's position is chosen: a
 * continent, nation and city picker fed from a CSV, and presses on an orthographic map camera. It
 * also checks how the enlarged map may be dragged, how DrawManager_bg places, sizes and colours
 * stars from a catalogue, how the sky window's camera zooms and resizes, and how the tutorial
 * steps run. Helpers assemble only the UI objects each component reads, inside Host.Build, and
 * Host.Step or Host.Run then advances frames. Chosen positions are read back from PlayerPrefs
 * "latitude" and "longtitude" and from s.geo.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The observer's location, the sky window and stars, the scene 5 tutorial.
public class LocationTests
{
    /// <summary>
    /// Rows after the header are indexed from 0, with lat and lng in the last two columns. Row 4
    /// has continent "Sea", so it lands in neither the Asia list (0, 1, 3) nor the Europe list (2).
    /// The two Korea rows test that a nation is listed once.
    /// </summary>
    const string Cities = "no,nation,nationKo,continent,city,cityKo,a,b,lat,lng\n"
        + "1,Korea,한국,Asia,Seoul,서울,0,0,37.57,126.98\n"
        + "2,Korea,한국,Asia,Busan,부산,0,0,35.18,129.08\n"
        + "3,France,프랑스,Europe,Paris,파리,0,0,48.86,2.35\n"
        + "4,Japan,일본,Asia,Tokyo,도쿄,0,0,35.68,139.69\n"
        + "5,Atlantis,아틀란티스,Sea,Poseidonia,포세이도니아,0,0,1,1\n";

    Scene5 s;
    CityInfo info;
    SelectLabelControl continents, nations, cities;

    /// <summary>
    /// Builds one picker list. Its entry template goes into the Store child, and shown entries go
    /// under Scroll/Content, whose UIWrapContent spaces items 54 apart. The list is wired to s.geo
    /// and the CityInfo so a selection can reach them.
    /// </summary>
    SelectLabelControl List(string name)
    {
        GameObject root = Engine.Obj(name + "List");
        SelectLabelControl list = root.Add<SelectLabelControl>();
        list.labels = new List<SelectControl>();
        list.control = s.geo;
        list.dm = info;
        list.panel = root.Add<UIPanel>();
        list.bg = Engine.Obj("Bg", root).Add<UISprite>();
        list.store = Engine.Obj("Store", root).transform;
        GameObject content = Engine.Obj("Content", Engine.Obj("Scroll", root));
        content.Add<UIWrapContent>().itemSize = 54;
        list.contentAnchor = content.Add<UIAnchor>();
        list.bar = Engine.Obj("Bar", root).Add<UIScrollBar>();
        return list;
    }

    /// <summary>
    /// A labelled entry whose UIButtonMessage calls Select on tap. Its background sprite's alpha is
    /// what marks it as chosen.
    /// </summary>
    SelectControl Entry(string name, GameObject parent)
    {
        GameObject go = Engine.Obj(name, parent);
        go.Add<UILabel>().text = name;
        go.Add<UIButtonMessage>().functionName = "Select";
        SelectControl entry = go.Add<SelectControl>();
        entry.bgSprite = Engine.Obj("Bg", go).Add<UISprite>();
        return entry;
    }

    /// <summary>
    /// CityInfo is filled from the CSV before any list exists. All three list fields are assigned
    /// before the loop because every template refers to all three. Nations and cities build
    /// themselves through Create, while the continent list gets two hand-made entries, Asia and
    /// Europe, indexed by their order of addition. Host.Step(2) lets the components start.
    /// </summary>
    void BuildLists()
    {
        s = Scene5.Build(false);
        Host.Build(() =>
        {
            info = Engine.Obj("CityInfo").Add<CityInfo>();
            s.draw.info = info;
            s.draw.CityTextAsset = new TextAsset(Cities);
            s.draw.MakeCityList();
            s.draw.SetCity();
            continents = List("Continent");
            nations = List("Nation");
            cities = List("City");
            foreach (SelectLabelControl list in new[] { continents, nations, cities })
            {
                SelectControl template = Entry("00", list.store.gameObject);
                list.go = template.gameObject;
                template.continentList = continents;
                template.nationList = nations;
                template.cityList = cities;
                template.control = s.geo;
                if (list != continents)
                    list.Create();
            }
            foreach (string continent in new[] { "Asia", "Europe" })
            {
                SelectControl entry = Entry(continent, continents.transform.Find("Scroll/Content").gameObject);
                entry.index = continents.labels.Count;
                entry.parent = continents.gameObject;
                entry.nationList = nations;
                entry.continentList = continents;
                continents.labels.Add(entry);
            }
        });
        Host.Step(2);
    }

    /// <summary>
    /// Only entries under Content are shown; templates sit under Store and are skipped.
    /// </summary>
    SelectControl Shown(SelectLabelControl list, string text)
    {
        return list.labels.First(l => l.transform.parent.name == "Content" && l.label.text == text);
    }

    [Fact]
    public void ContinentThenNationThenCitySendsAndSavesThatCitysPosition()
    {
        BuildLists();
        // Tapping Asia lists Korea once and then Japan, following CSV order. Tapping Korea lists
        // its two cities and sets Korea's background alpha to 1.
        Engine.Tap(continents.labels[0].gameObject);
        Assert.Equal(new[] { "Korea", "Japan" }, nations.labels.Where(l => l.transform.parent.name == "Content").Select(l => l.label.text));
        Engine.Tap(Shown(nations, "Korea").gameObject);
        Assert.Equal(new[] { "Seoul", "Busan" }, cities.labels.Where(l => l.transform.parent.name == "Content").Select(l => l.label.text));
        Assert.Equal(1, Shown(nations, "Korea").bgSprite.alpha);

        // Choosing Busan saves its latitude and longitude, writes them to the position label as
        // "35.18, 129.08", and hides the city panel.
        Engine.Tap(Shown(cities, "Busan").gameObject);
        Assert.Equal((35.18f, 129.08f), (PlayerPrefs.GetFloat("latitude"), PlayerPrefs.GetFloat("longtitude")));
        Assert.Equal("35.18, 129.08", s.geo.positionLabel.text);
        Assert.False(s.geo.cityPanel.activeSelf);
    }

    [Fact]
    public void CitiesLoadPastTheHeaderByContinentNameAndEachNationIsListedOnce()
    {
        BuildLists();
        // Five cities are read; the header row is not counted as a city.
        Assert.Equal(5, info.mCity.Count);
        Assert.Equal(new[] { 0, 1, 3 }, info.mAsiaList);
        Assert.Equal(new[] { 2 }, info.mEuropeList);
        Assert.Equal(new[] { "Korea", "Japan" }, info.mAsiaNameList);
        Assert.Equal(new[] { "France" }, info.mEuropeNameList);

        // The last city of a continent is found too.
        nations.SetName("Asia");
        // Tokyo is the last entry of the Asia list, so the lookup must reach the end of the list.
        nations.GetLatiLongValue("Tokyo");
        Assert.Equal(35.68f, s.geo.latitude);
    }

    /// <summary>
    /// An orthographic size of 360 gives a view 720 units high over the quad. A lambda cannot
    /// assign an out parameter, so the quad is caught in the local q and copied out after the
    /// build.
    /// </summary>
    Camera MapCamera(out Transform quad)
    {
        Camera cam = null;
        Transform q = null;
        Host.Build(() =>
        {
            cam = Engine.Obj("MapCamera").Add<Camera>();
            cam.orthographic = true;
            cam.orthographicSize = 360;
            cam.transform.position = new Vector3(0, 0, -10);
            q = Engine.Obj("Quad", null, 8).transform;
            q.gameObject.Add<MeshCollider>();
            MapCameraControl map = cam.gameObject.Add<MapCameraControl>();
            map.control = s.geo;
            map.sprite = q.gameObject;
        });
        quad = q;
        Host.Step();
        return cam;
    }

    /// <summary>
    /// Presses at `at`, waits one frame, moves the pointer to `to`, holds for `seconds`, then
    /// releases and steps once more.
    /// </summary>
    void Press(Vector2 at, float seconds, Vector2 to)
    {
        Input.PressMouse(0, at);
        Host.Step();
        Input.mousePosition = to;
        Host.Run(seconds);
        Input.ReleaseMouse(0);
        Host.Step();
    }

    [Theory]
    [InlineData(0.75f, 0.5f, 0.2f, true)]
    [InlineData(0.5f, 0.875f, 0.2f, true)]
    [InlineData(0.05f, 0.5f, 0.2f, false)]
    [InlineData(0.5f, 0.95f, 0.2f, false)]
    [InlineData(0.75f, 0.5f, 0.05f, false)]
    public void APressOnTheMapSendsItsPointUnlessShortOrInTheEdgeBand(float x, float y, float hold, bool sent)
    {
        s = Scene5.Build(false);
        MapCamera(out Transform quad);
        Press(new Vector2(x * 1280, y * 720), hold, new Vector2(x * 1280, y * 720));
        Assert.Equal(sent, PlayerPrefs.HasKey("latitude"));
        if (sent)
            Assert.Equal(((y - 0.5f) * 180, (x - 0.5f) * 360), (s.geo.latitude, s.geo.longitude));
    }

    [Fact]
    public void AnEnlargedMapDragsWithinAQuarterScreenAndSnapsAtACorner()
    {
        s = Scene5.Build(false);
        MapCamera(out Transform quad);
        // The quad starts scaled to the 1280x720 screen. At that size a drag leaves it at the
        // origin.
        Assert.Equal(new Vector3(1280, 720, 1), quad.localScale);
        Press(new Vector2(640, 360), 0.2f, new Vector2(1280, 720));
        Assert.Equal(Vector3.zero, quad.localPosition);

        s.geo.map = Engine.Obj("Map").transform;
        // After Enlarge, a drag from (400, 0) keeps x at 400 and raises y. From (400, 300) the
        // quad ends at (320, 180), a quarter of the screen on each axis.
        s.geo.Enlarge();
        quad.localPosition = new Vector3(400, 0, 0);
        Press(new Vector2(640, 360), 0.1f, new Vector2(1280, 720));
        Assert.Equal(400, quad.localPosition.x);
        Assert.True(quad.localPosition.y > 0);
        quad.localPosition = new Vector3(400, 300, 0);
        Press(new Vector2(640, 360), 0.1f, new Vector2(1280, 720));
        Assert.Equal(new Vector3(320, 180, 0), quad.localPosition);
    }

    /// <summary>
    /// Catalogue columns are right ascension in h/m/s, declination in d/m/s, x, y, magnitude and
    /// B-V. Each placed star comes from the "Star" object, which has a MeshRenderer, and the seven
    /// materials are the colour choices.
    /// </summary>
    DrawManager_bg Stars(string rows)
    {
        DrawManager_bg sky = null;
        Host.Build(() =>
        {
            sky = Engine.Obj("Sky").Add<DrawManager_bg>();
            sky.textAsset = new TextAsset("ra_h,ra_m,ra_s,dec_d,dec_m,dec_s,x,y,mag,bv\n" + rows);
            GameObject star = Engine.Obj("Star");
            star.Add<MeshRenderer>();
            sky.go = star;
            sky.blue = new Material(); sky.sky = new Material(); sky.white = new Material(); sky.gold = new Material();
            sky.yellow = new Material(); sky.magenta = new Material(); sky.red = new Material();
        });
        return sky;
    }

    [Fact]
    public void StarsDownToTheLimitArePlacedSizedAndColouredAndDeleteRemovesThem()
    {
        s = Scene5.Build(false);
        DrawManager_bg sky = Stars("6,45,9,-16,42,58,0,0,-1.46,0.00\n0,0,0,-0,30,0,0,0,7,0.65\n5,0,0,10,0,0,0,0,7.6,0.1\n1,0,0,10,0,0,0,0,2,1.0\n");
        // The four rows yield two stars: the magnitude -1.46 star and the magnitude 7 star. The
        // 7.6 row is beyond the limit.
        sky.DrawStar();
        Transform[] stars = sky.transform.Cast<Transform>().ToArray();
        Assert.Equal(2, stars.Length);
        // Right ascension 6h45m9s is converted to degrees by multiplying by 15. The position is
        // 1000 * (cos dec cos ra, sin dec, cos dec sin ra).
        float ra = (6 + 45 / 60f + 9 / 3600f) * 15 * Mathf.Deg2Rad, dec = -(16 + 42 / 60f + 58 / 3600f) * Mathf.Deg2Rad;
        Assert.Equal(new Vector3(1000 * Mathf.Cos(dec) * Mathf.Cos(ra), 1000 * Mathf.Sin(dec), 1000 * Mathf.Cos(dec) * Mathf.Sin(ra)), stars[0].position);
        // The second row's declination "-0,30,0" must come out as -0.5 degrees, so the sign has to
        // be read from the degree text; the number -0 alone carries no sign. Its right ascension
        // of 0 puts z at 0.
        Assert.Equal(new Vector3(1000 * Mathf.Cos(-0.5f * Mathf.Deg2Rad), 1000 * Mathf.Sin(-0.5f * Mathf.Deg2Rad), 0), stars[1].position);
        // Scale is (mag * -4.4 / 7 + 5) * 25. Magnitude -1.46 gives about 147.9, and magnitude 7
        // gives (-4.4 + 5) * 25 = 15.
        Assert.Equal((-1.46f * -4.4f / 7 + 5) * 25, stars[0].localScale.x, 3);
        Assert.Equal(15, stars[1].localScale.x, 3);
        // The B-V value picks the material: 0.00 gives blue and 0.65 gives yellow.
        Assert.Same(sky.blue, stars[0].GetComponent<Renderer>().sharedMaterial);
        Assert.Same(sky.yellow, stars[1].GetComponent<Renderer>().sharedMaterial);

        sky.DeleteStar();
        Assert.Equal(0, sky.transform.childCount);
    }

    [Fact]
    public void TheSkyWindowZoomsWithin1And30EnlargesShrinksAndTurnsOnAndOff()
    {
        s = Scene5.Build(false);
        Host.Step();
        // Five seconds of zooming in bottom out the field of view at 1, and zooming out tops it at
        // 30. stopZooming freezes the value in between.
        s.sky.zoomIn();
        Host.Run(5f);
        Assert.Equal(1, s.earthCam.fieldOfView);
        s.sky.stopZooming();
        s.sky.zoomOut();
        Host.Run(0.1f);
        s.sky.stopZooming();
        float stopped = s.earthCam.fieldOfView;
        Host.Run(0.5f);
        Assert.Equal(stopped, s.earthCam.fieldOfView);
        s.sky.zoomOut();
        Host.Run(5f);
        Assert.Equal(30, s.earthCam.fieldOfView);

        UISprite frame = s.sky.skyFrame.GetComponent<UISprite>();
        // The frame starts at 322x216. sizeCon then alternates between enlarging the earth
        // camera's rect width toward 0.5, with a frame about 636 wide, and shrinking it back to
        // 0.25. The skybox camera's rect follows the earth camera's.
        Assert.Equal((322, 216), (frame.width, frame.height));
        s.sky.sizeCon();
        Host.Run(2f);
        Assert.InRange(s.earthCam.rect.width, 0.49f, 0.5f);
        Assert.Equal(s.earthCam.rect, s.skyboxCam.rect);
        Assert.InRange(frame.width, 630, 642);
        s.sky.sizeCon();
        Host.Run(2f);
        Assert.InRange(s.earthCam.rect.width, 0.25f, 0.26f);
        Assert.InRange(frame.width, 322, 330);

        // After setActi(false), each onoff call flips whether the window is active.
        s.sky.setActi(false);
        s.sky.onoff();
        Assert.True(s.sky.gameObject.activeSelf);
        s.sky.onoff();
        Assert.False(s.sky.gameObject.activeSelf);
    }

    [Fact]
    public void AResizeCutOffByHidingTheSkyWindowEndsWhenItIsShownAgain()
    {
        s = Scene5.Build(false);
        Host.Step();
        // The window is hidden 0.2 s into an enlarge and then shown again. The enlarge still
        // completes to 0.5, and the next sizeCon shrinks it, so the interrupted resize still
        // counted as the enlarge.
        s.sky.sizeCon();
        Host.Run(0.2f);
        s.sky.unactiveButton();
        s.sky.activeButton();
        Host.Run(2f);
        Assert.InRange(s.earthCam.rect.width, 0.49f, 0.5f);
        s.sky.sizeCon();
        Host.Run(2f);
        Assert.InRange(s.earthCam.rect.width, 0.25f, 0.26f);
    }

    [Fact]
    public void TheTutorialOpensOnceStepsInOrderAndHandsTheControlsBack()
    {
        // Building with the tutorial pauses the solar view, disables every control collider, shows
        // the main label, and stores Tutorial6 as 1 right away.
        s = Scene5.Build(true);
        Host.Step();
        Assert.True(s.control.isTutorialActive);
        Assert.False(s.solar.isPlay);
        Assert.All(s.control.collider, c => Assert.False(c.enabled));
        Assert.Equal(1, PlayerPrefs.GetInt("Tutorial6"));
        Assert.True(s.control.mainLabel.activeSelf);

        // Each Tutorial_Func call advances one step: script 0, then the calendar, then the map.
        // After two more calls the state is 5. Scripts 3 and 4 appear only after a short delay, so
        // Host.Run(0.3f) comes before each check.
        s.control.Tutorial_Func();
        Assert.True(s.script[0].activeSelf);
        s.control.Tutorial_Func();
        Assert.True(s.calendarBar.calander.activeSelf);
        s.control.Tutorial_Func();
        Assert.True(s.control.Map.activeSelf);
        s.control.Tutorial_Func();
        s.control.Tutorial_Func();
        Assert.Equal(5, s.control.tutorial_state);
        Host.Run(0.3f);
        Assert.True(s.script[3].activeSelf);
        s.control.Tutorial_Func();
        Host.Run(0.3f);
        Assert.True(s.script[4].activeSelf);

        // The last step ends the tutorial and re-enables the colliders. With no saved location it
        // shows the settings panel and keeps the solar view paused until SetLatLng shows the geo
        // panel and starts play.
        s.control.Tutorial_Func();
        Assert.False(s.control.isTutorialActive);
        Assert.All(s.control.collider, c => Assert.True(c.enabled));
        Assert.Equal(1, s.control.settingPanel.alpha);
        Assert.False(s.solar.isPlay);
        s.control.SetLatLng();
        Assert.Equal(1, s.geo.panel.alpha);
        Assert.True(s.solar.isPlay);
    }

    [Fact]
    public void WithASavedLocationTheTutorialEndsPlayingAndItDoesNotOpenTwice()
    {
        s = Scene5.Build(true);
        // With a location already saved, six steps end the tutorial with settings hidden and the
        // solar view playing. A stored Tutorial6 of 1 then keeps the tutorial from opening.
        PlayerPrefs.SetFloat("latitude", 1);
        PlayerPrefs.SetFloat("longtitude", 2);
        Host.Step();
        for (int i = 0; i < 6; i++)
        {
            s.control.Tutorial_Func();
            Host.Run(0.3f);
        }
        Assert.False(s.control.isTutorialActive);
        Assert.Equal(0, s.control.settingPanel.alpha);
        Assert.True(s.solar.isPlay);

        s = Scene5.Build(true);
        PlayerPrefs.SetInt("Tutorial6", 1);
        Host.Step();
        Assert.False(s.control.isTutorialActive);
    }
}

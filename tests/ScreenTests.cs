/*
 * Exercises small scene components one at a time. Each test builds its objects inside the callback
 * given to Engine.Scene, advances frames with Host.Step or Host.Run, and then checks positions,
 * sizes, sprite names or recorded calls. The screen tests set a resolution first, because 2048 by
 * 1536 is the only 4:3 case and every other size must leave the defaults alone. The inventory
 * tests share the db, hero, hand and arm fields, which BuildHero fills for each test. Point reads
 * hero, so hero must exist before any attachment point is made.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// 4:3 screens, UI that follows objects, analytics, the inventory example.
public class ScreenTests
{
    InvDatabase db;
    InvEquipment hero;
    Transform hand;
    Transform arm;

    /// <summary>
    /// Creates an object with no parent on the given layer and adds T; layer 5 marks the GUI
    /// objects in the floating test.
    /// </summary>
    static T Make<T>(string name, int layer = 0) where T : Component
    {
        return Engine.Obj(name, null, layer).Add<T>();
    }

    static void At(Vector3 expected, Component c)
    {
        // Uses Vector3's ==, which in UnityEngine accepts tiny float differences, so projected
        // positions such as 0.35 need not match to the last bit.
        Assert.True(expected == c.transform.position);
    }

    /// <summary>
    /// 2048 by 1536 is exactly 4:3; 2048 by 1535 and the wider screens are not, and there the
    /// camera keeps 60, the field of view a new Camera starts with, whatever the level and name. On
    /// 4:3 the level and camera name choose the view: 47 or 84 in level 3, 37 in level 5, and 60
    /// again in level 8.
    /// </summary>
    [Theory]
    [InlineData(2048, 1536, true, 3, "Cam", 47f)]
    [InlineData(2048, 1536, true, 3, "ObservCam", 84f)]
    [InlineData(2048, 1536, true, 5, "Cam", 37f)]
    [InlineData(2048, 1536, true, 8, "Cam", 60f)]
    [InlineData(1920, 1080, false, 3, "ObservCam", 60f)]
    [InlineData(1280, 800, false, 4, "Cam", 60f)]
    [InlineData(2048, 1535, false, 3, "Cam", 60f)]
    public void OnlyAFourByThreeScreenAdjustsViewFontViewportsHandAndLogos(int width, int height, bool ios, int level, string camera, float fov)
    {
        Camera cam = null, sun = null, moon = null;
        UILabel label = null;
        TweenPosition horizontal = null, vertical = null;
        UISprite logo = null, credit = null;
        // The field of view the camera ends with depends on the level number passed here.
        Engine.Scene(level, () =>
        {
            Screen.SetResolution(width, height, true);
            cam = Make<Camera>(camera);
            cam.gameObject.Add<IosCameraViewControl>();
            label = Make<UILabel>("Label");
            label.gameObject.Add<IosLabelControl>();
            SunCameraView view = Make<SunCameraView>("View");
            view.c = sun = Make<Camera>("Sun");
            view.moon = moon = Make<Camera>("Moon");
            horizontal = Make<TweenPosition>("HandHorizontal");
            horizontal.gameObject.Add<TutorialHandControl>();
            vertical = Make<TweenPosition>("HandVertical");
            vertical.gameObject.Add<TutorialHandControl>();
            logo = Make<UISprite>("Logo");
            logo.gameObject.Add<ChangeLogo>();
            credit = Make<UISprite>("Credit");
            credit.gameObject.Add<ChangeCreditLogo>();
        });
        Host.Step();
        Assert.Equal(fov, cam.fieldOfView);
        // The label font grows from 16 to 20 only on the 4:3 screen, and both SunCameraView
        // cameras then share the same small viewport instead of the full screen.
        Assert.Equal(ios ? 20 : 16, label.fontSize);
        Rect rect = ios ? new Rect(0, 0.2f, 0.25f, 0.3f) : new Rect(0, 0, 1, 1);
        Assert.Equal(new[] { rect, rect }, new[] { sun.rect, moon.rect });
        // On 4:3 the tutorial hand tweens move their endpoints inward; the vertical one keeps the
        // same x at both ends, so only its y travels, from 50 to -80.
        Assert.Equal(new Vector3(ios ? 220 : 310, -151, 0), horizontal.from);
        Assert.Equal(new Vector3(ios ? 350 : 450, -151, 0), horizontal.to);
        Assert.Equal(new Vector3(ios ? 365 : 520, 50, 0), vertical.from);
        Assert.Equal(new Vector3(ios ? 365 : 520, -80, 0), vertical.to);
        // Away from 4:3 both sprites keep their starting name and their 100 by 100 size; on 4:3
        // they take the named sprites at the listed sizes.
        Assert.Equal(ios ? "logo_ios 1024 768" : " 100 100", logo.spriteName + " " + logo.width + " " + logo.height);
        Assert.Equal(ios ? "img_credit_ios 634 199" : " 100 100", credit.spriteName + " " + credit.width + " " + credit.height);
    }

    // With these cameras a point at depth d shows at x/d, y/d.
    [Fact]
    public void FloatingLabelsAndSpritesFollowTheirTargetsWithTheirOffsets()
    {
        GameObject target = null;
        FlotingUI arrow = null;
        floatingText text = null;
        floatingSprite sprite = null;
        Engine.Scene(2, () =>
        {
            // The world camera at the origin with a 90° field of view and the orthographic GUI
            // camera of size 1 give the x/d, y/d mapping; the world camera draws layer 0 and the
            // GUI camera layer 5.
            Camera world = Make<Camera>("World");
            world.fieldOfView = 90;
            world.cullingMask = 1;
            Camera gui = Make<Camera>("Gui", 5);
            gui.orthographic = true;
            gui.orthographicSize = 1;
            gui.cullingMask = 1 << 5;
            target = Engine.Obj("Earth");
            target.transform.position = new Vector3(0, 0, 10);
            arrow = Make<FlotingUI>("Arrow", 5);
            arrow.target = target;
            arrow.plusVector = new Vector3(0, 5, 0);
            text = Make<UILabel>("Name", 5).gameObject.Add<floatingText>();
            text.target = target;
            text.posx = 1;
            sprite = Make<floatingSprite>("Mark", 5);
            sprite.worldCamera = world;
            sprite.guiCamera = gui;
            sprite.target = target.transform;
            sprite.pivot = new Vector3(0, 0.1f, 0);
        });
        Host.Step();
        // The arrow adds plusVector before projecting and sits at z 1, so (0,5,10) gives (0,0.5,1)
        // and later (4,7,20) gives (0.2,0.35,1).
        At(new Vector3(0, 0.5f, 1), arrow);
        // The text adds posx to x before the divide and keeps the depth as z, so (1,0,10) gives
        // (0.1,0,10) and later (5,2,20) gives (0.25,0.1,20).
        At(new Vector3(0.1f, 0, 10), text);
        // The sprite adds pivot after projecting and sits at z 0, so (0,0,10) gives (0,0.1,0) and
        // later (4,2,20) gives (0.2,0.2,0).
        At(new Vector3(0, 0.1f, 0), sprite);
        // Moving the target and stepping again shows that the followers track it on later frames,
        // not only at start.
        target.transform.position = new Vector3(4, 2, 20);
        Host.Step();
        At(new Vector3(0.2f, 0.35f, 1), arrow);
        At(new Vector3(0.25f, 0.1f, 20), text);
        At(new Vector3(0.2f, 0.2f, 0), sprite);
    }

    [Fact]
    public void TheViewportCameraFramesTheCornersTheMainCameraSees()
    {
        Camera view = null;
        Transform corner = null;
        Engine.Scene(2, () =>
        {
            // A main camera of half-height 3 on a 4:3 screen has half-width 4, so it sees x from
            // -4 to 4 and y from -3 to 3.
            Screen.SetResolution(2048, 1536, true);
            Camera main = Make<Camera>("Main");
            main.gameObject.tag = "MainCamera";
            main.orthographic = true;
            main.orthographicSize = 3;
            view = Make<Camera>("View");
            UIViewport port = view.gameObject.Add<UIViewport>();
            port.fullSize = 2;
            port.topLeft = Make<LookPoint>("TopLeft").transform;
            port.topLeft.position = new Vector3(-2, 1.5f, 5);
            port.bottomRight = corner = Make<LookPoint>("BottomRight").transform;
            corner.position = new Vector3(2, -1.5f, 5);
        });
        Host.Step();
        // Corners at x ±2 and y ±1.5 map to (-2+4)/8 = 0.25 through 0.75 and (-1.5+3)/6 = 0.25
        // through 0.75, which gives the centred half-size rect.
        Assert.Equal(new Rect(0.25f, 0.25f, 0.5f, 0.5f), view.rect);
        Assert.Equal(1f, view.orthographicSize);
        // The editor marks the corners.
        corner.SendMessage("OnDrawGizmos");
        // Drawing the gizmo leaves exactly one record: a cyan wire sphere of radius 0.25 at the
        // corner.
        Assert.Equal("WireSphere " + corner.position + " 0.25 " + Color.cyan, Gizmos.Drawn.Single());
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void TheArrowHidesFourSecondsAfterStartOrProcess(bool wired)
    {
        TweenAlpha ta = null;
        HideArrowSprite hide = null;
        Engine.Scene(2, () =>
        {
            ta = Make<SpriteRenderer>("Arrow").gameObject.Add<TweenAlpha>();
            // A tween duration of 9 s outlasts the 4 s hide, so the tween cannot run out on its
            // own before the checks.
            ta.duration = 9;
            ta.enabled = wired;
            hide = ta.gameObject.Add<HideArrowSprite>();
            hide.ta = wired ? ta : null;
        });
        Host.Step();
        // Unwired, the tween starts disabled and hide.ta is null, yet it must be enabled at 3.9 s,
        // so Process has to start the same four-second hide without that reference.
        if (!wired)
            hide.Process();
        Host.Run(3.9f);
        Assert.True(ta.enabled);
        // The hide lands between 3.9 and 4.1 s after start or Process; it disables the tween and
        // leaves the sprite's alpha at 0.
        Host.Run(0.2f);
        Assert.False(ta.enabled);
        Assert.Equal(0f, ta.GetComponent<SpriteRenderer>().color.a);
    }

    [Fact]
    public void AWrongTapPulsesTheButtonTwentyStepsEachWayUntilReset()
    {
        UISprite button = null;
        BoxCollider box = null;
        TutorialButtonScaleControl pulse = null;
        Engine.Scene(2, () =>
        {
            button = Make<UISprite>("Button");
            button.pivot = UIWidget.Pivot.TopLeft;
            box = button.gameObject.Add<BoxCollider>();
            box.center = new Vector3(50, -50, 0);
            pulse = button.gameObject.Add<TutorialButtonScaleControl>();
        });
        Host.Step();
        // On its first frame the control recentres the widget: the pivot becomes Center and the
        // collider centre goes back to zero.
        Assert.Equal(UIWidget.Pivot.Center, button.pivot);
        Assert.Equal(Vector3.zero, box.center);
        // Two failed taps in a row still give one pulse at one pixel per frame, not a doubled one.
        pulse.ClickFail();
        pulse.ClickFail();
        List<int> grown = new List<int>();
        // Each sample is taken before the step, so k = 1 is growth already present after the taps;
        // k = 20 is the peak, k = 21 gives 19, k = 40 gives 0 and k = 45 gives 5.
        for (int i = 0; i < 45; i++)
        {
            grown.Add(button.width - 100);
            Host.Step();
        }
        // Up to 20, down to 0, up again.
        Assert.Equal(Enumerable.Range(1, 45).Select(k => k <= 20 ? k : k <= 40 ? 40 - k : k - 40), grown);
        // Reset brings the sprite back to 100 by 100 within three frames.
        pulse.Reset();
        Host.Step(3);
        Assert.Equal("100 100", button.width + " " + button.height);
    }

    [Fact]
    public void ThrowDataSendsTheSecondsSinceSceneInitWithTheBundleIdAndRestarts()
    {
        GoogleAnalyticsV3 ga = null;
        Engine.Scene(8, () =>
        {
            GameObject manager = Engine.Obj("GameManager");
            manager.Add<GlobalValue>();
            manager.Add<GlobalMethod>();
            ga = Make<GoogleAnalyticsV3>("Analytics");
            ga.isTimerStart = true;
            ga.gameObject.Add<GoogleAnalyticControl>();
        });
        // Two seconds pass before SceneInit, so only the 3.5 s after it count, and the event
        // carries 3, the whole seconds.
        Host.Run(2);
        GoogleAnalyticControl.instance.SceneInit();
        Host.Run(3.5f);
        GoogleAnalyticControl.instance.ThrowData(4, "quiz");
        // Start-up stops and restarts the session. ThrowData then logs the event with the bundle
        // identifier, the number, the label and the seconds, logs screen 4, and ends by stopping,
        // disposing and starting a new session.
        Assert.Equal(new[] { "StopSession", "StartSession", "LogEvent com.dorlefen.solareclipse 4 quiz 3", "LogScreen 4",
            "StopSession", "Dispose", "StartSession" }, ga.Sent);
        Assert.False(ga.isTimerStart);
    }

    /// <summary>
    /// Every item allows levels 3 to 5 and uses the named object as its attachment model.
    /// </summary>
    static InvBaseItem Item(int id, InvBaseItem.Slot slot, string model)
    {
        return new InvBaseItem { id16 = id, slot = slot, minItemLevel = 3, maxItemLevel = 5, attachment = Engine.Obj(model) };
    }

    Transform Point(string name, InvBaseItem.Slot slot)
    {
        InvAttachmentPoint point = Engine.Obj(name, hero.gameObject).Add<InvAttachmentPoint>();
        point.slot = slot;
        return point.transform;
    }

    void BuildHero()
    {
        db = Make<InvDatabase>("Items");
        // Database ID 3 is the high half of each full item ID: 3 << 16 | 1 = 196609 resolves to
        // the sword in this database.
        db.databaseID = 3;
        db.items.Add(Item(1, InvBaseItem.Slot.Weapon, "Sword"));
        db.items.Add(Item(2, InvBaseItem.Slot.Shield, "Shield"));
        hero = Make<InvEquipment>("Hero");
        hand = Point("Hand", InvBaseItem.Slot.Weapon);
        arm = Point("Arm", InvBaseItem.Slot.Shield);
    }

    InvGameItem[] Equipped()
    {
        // Returns the weapon and shield slots in a fixed order, so a before/after pair shows which
        // slot changed.
        return new[] { hero.GetItem(InvBaseItem.Slot.Weapon), hero.GetItem(InvBaseItem.Slot.Shield) };
    }

    [Fact]
    public void EquipItemsEquipsItsListAtStartAndEquipRandomItemOnePerClick()
    {
        EquipRandomItem button = null;
        Engine.Scene(2, () =>
        {
            BuildHero();
            // ID 7 has no item in database 3, so only the sword and the shield are equipped, and
            // the unresolved full ID is logged as a warning.
            hero.gameObject.Add<EquipItems>().itemIDs = new[] { 3 << 16 | 1, 3 << 16 | 2, 3 << 16 | 7 };
            button = Make<EquipRandomItem>("Button");
            button.equipment = hero;
        });
        Host.Step();
        // EquipItems removes itself once it has equipped its list.
        Assert.Null(hero.GetComponent<EquipItems>());
        Assert.Contains("Warning: Can't resolve the item ID of " + (3 << 16 | 7), Host.Logs);
        Transform[] models = { hand.FindChild("Sword(Clone)"), arm.FindChild("Shield(Clone)") };
        // Quality takes all 12 values and the level all of 3 to 5.
        HashSet<int> qualities = new HashSet<int>(), levels = new HashSet<int>();
        for (int i = 0; i < 300; i++)
        {
            InvGameItem[] before = Equipped();
            Engine.Tap(button.gameObject);
            // Each tap must put exactly one new item into exactly one slot; Single fails if no
            // slot changed or if two did.
            InvGameItem item = Equipped().Except(before).Single();
            qualities.Add((int)item.quality);
            levels.Add(item.itemLevel);
        }
        // Over 300 random taps, every quality from 0 through 11 and every level from 3 through 5
        // turns up.
        Assert.Equal(Enumerable.Range(0, 12), qualities.OrderBy(q => q));
        Assert.Equal(new[] { 3, 4, 5 }, levels.OrderBy(l => l));
        // The models stay.
        Assert.True(models[0] == hand.GetChild(0) && models[1] == arm.GetChild(0));
    }

    [Fact]
    public void SlotClicksSwapItemsAndANewPrefabReplacesTheModel()
    {
        UIStorageSlot stored = null;
        UIEquipmentSlot weapon = null;
        Engine.Scene(2, () =>
        {
            BuildHero();
            db.items.Add(Item(3, InvBaseItem.Slot.Weapon, "Axe"));
            stored = Make<UIStorageSlot>("Slot");
            stored.storage = Make<UIItemStorage>("Bag");
            weapon = Make<UIEquipmentSlot>("Weapon");
            weapon.equipment = hero;
            weapon.slot = InvBaseItem.Slot.Weapon;
        });
        // The items are built outside the scene callback, once db exists, and placed before the
        // first step.
        InvGameItem sword = new InvGameItem(1, db.items[0]), axe = new InvGameItem(3, db.items[2]);
        hero.Equip(sword);
        stored.storage.Replace(0, axe);
        Host.Step();
        Transform model = hand.GetChild(0);
        // Tapping the bag, then the weapon slot, then the bag again swaps the two items between
        // storage slot 0 and the weapon slot.
        foreach (UIItemSlot slot in new UIItemSlot[] { stored, weapon, stored })
            Engine.Tap(slot.gameObject);
        Assert.Same(axe, hero.GetItem(InvBaseItem.Slot.Weapon));
        Assert.Same(sword, stored.storage.GetItem(0));
        // Unity's == treats a destroyed object as null, so the sword model has been destroyed and
        // an axe model made in its place.
        Assert.True(model == null);
        Assert.Equal("Axe(Clone)", hand.GetChild(0).name);
    }
}

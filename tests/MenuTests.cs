/*
 * Builds small scenes for each level with Engine.Scene and drives them through UIButtonMessage
 * taps and the escape key. Results are read from panel alphas, PlayerPrefs, the loaded level,
 * opened URLs and the stub server's posts. The tests cover the main menu, back-key routing per
 * level, the four option toggles and their effect on music and effect volume, the credits layout,
 * and moves between content scenes, including the guard against a second move before loading. They
 * also cover the quick menu, where some digits open the redirect panel, and the notice board,
 * which posts to a StubServer and opens its board URL.
 */
using System;
using System.IO;
using System.Linq;
using Server;
using UnityEngine;
using Xunit;

// Main menu and back key, option toggles, credits, navigation in scenes, notice board.
public class MenuTests
{
    /// <summary>
    /// Parallel arrays: Keys[i] is the PlayerPrefs key toggled by the component type Toggles[i], so
    /// their orders must match.
    /// </summary>
    static readonly string[] Keys = { "sound", "effect", "quiz", "tutorial" };
    static readonly Type[] Toggles = { typeof(SettingSound), typeof(SettingEffectSound), typeof(SettingQuiz), typeof(SettingTutorial) };

    MainSceneControl main;
    AudioSource music;
    AudioClip mute = new AudioClip(), bgm = new AudioClip();
    UIPlaySound effect;
    /// <summary>
    /// dynamic lets the same btnon/btnoff access work on each of the four toggle types.
    /// </summary>
    dynamic[] toggles = new dynamic[4];
    CreditDynamicSetting credits;
    GameManager gm;
    FinalBoardMethod board;
    /// <summary>
    /// Counts Content builds across scene loads. Navigate creates the kept global object only while
    /// it is zero.
    /// </summary>
    int builds;

    /// <summary>
    /// Panels start hidden at alpha 0, so an open shows as 1.
    /// </summary>
    static UIPanel Panel(string name)
    {
        UIPanel p = Engine.Obj(name).Add<UIPanel>();
        p.alpha = 0f;
        return p;
    }

    /// <summary>A tap on a button whose UIButtonMessage sends fn to the target's object.</summary>
    static void Press(Component target, string fn)
    {
        UIButtonMessage m = Engine.Obj(fn).Add<UIButtonMessage>();
        m.target = target.gameObject;
        m.functionName = fn;
        Engine.Tap(m.gameObject);
    }

    /// <summary>
    /// Level 1 menu: MainSceneControl with options and exit panels, plus the EscapeManager that
    /// routes the back key.
    /// </summary>
    void MainMenu()
    {
        GameObject ui = Engine.Obj("UI Root");
        main = ui.Add<MainSceneControl>();
        main.popup = Panel("options");
        main.exitPanel = Panel("exit");
        ui.Add<EscapeManager>();
    }

    [Fact]
    public void MainMenuPopupsOpenAndCloseByButtonAndBackKeyAndButtonsMoveOrQuit()
    {
        Engine.Scene(1, MainMenu);
        Press(main, "OpenOptionPopup");
        Assert.Equal(1f, main.popup.alpha);
        Press(main, "CloseOptionPopoup");
        Assert.Equal(0f, main.popup.alpha);
        Press(main, "OpenExitPopup");
        Assert.Equal(1f, main.exitPanel.alpha);
        // Escape closes the shown exit panel, and a second escape with nothing shown opens it
        // again.
        Engine.Key("escape");
        Assert.Equal(0f, main.exitPanel.alpha);
        Engine.Key("escape");
        Assert.Equal(1f, main.exitPanel.alpha);
        Press(main, "CloseExitPopoup");
        Assert.Equal(0f, main.exitPanel.alpha);
        Press(main, "Exit");
        Assert.True(Application.QuitRequested);
        // MoveCredit loads the credit level, so the menu is rebuilt before StartScene is tried.
        Press(main, "MoveCredit");
        Assert.Equal("credit", Application.loadedLevelName);

        Engine.Scene(1, MainMenu);
        Press(main, "StartScene");
        Assert.Equal("Scene1", Application.loadedLevelName);
    }

    [Theory]
    [InlineData(1, "exit options", "options")]
    [InlineData(1, "options", "")]
    [InlineData(1, "", "exit")]
    [InlineData(4, "panel menu", "menu")]
    [InlineData(4, "menu", "")]
    [InlineData(4, "", "panel")]
    [InlineData(8, "panel", "")]
    [InlineData(8, "", "panel")]
    [InlineData(9, "", "")]
    public void BackKeyClosesTheShownPopupElseOpensTheScenesPromptOrLeavesTheCredits(int level, string shown, string after)
    {
        Engine.Scene(level, () =>
        {
            if (level == 1)
            {
                MainMenu();
                return;
            }
            GameObject ui = Engine.Obj("UI Root");
            if (level == 4)
            {
                SceneControl s = ui.Add<SceneControl>();
                s.panel = Panel("panel");
                s.menuPanel = Panel("menu");
            }
            else if (level == 8)
                ui.Add<FinalBoardMethod>().panel = Panel("panel");
            ui.Add<EscapeManager>();
        });
        foreach (string name in shown.Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            GameObject.Find(name).GetComponent<UIPanel>().alpha = 1f;
            // Marking a popup as open is what lets escape close it rather than open the scene's
            // prompt.
            EscapeManager.instance.isOpenPopup = true;
        }
        Engine.Key("escape");
        Assert.Equal(after, string.Join(" ", UnityEngine.Object.FindObjectsOfType<UIPanel>().Where(p => p.alpha == 1f).Select(p => p.name)));
        Assert.Equal(level == 9 ? 1 : level, Application.loadedLevel);
    }

    /// <summary>
    /// BGMControl switches the AudioSource between the bgm and mute clips. One UIPlaySound button
    /// stands for the effect sounds, and each toggle gets its own on and off sprites.
    /// </summary>
    void Options()
    {
        GameObject bgmObj = Engine.Obj("BGM");
        music = bgmObj.Add<AudioSource>();
        BGMControl bgmControl = bgmObj.Add<BGMControl>();
        bgmControl.muteClip = mute;
        bgmControl.bgmClip = bgm;
        GameObject fx = Engine.Obj("Effects");
        fx.Add<EffectSoundControl>();
        effect = Engine.Obj("button", fx).Add<UIPlaySound>();
        effect.gameObject.Add<EffectSoundPlayer>();
        for (int i = 0; i < 4; i++)
        {
            GameObject t = Engine.Obj(Keys[i]);
            toggles[i] = t.AddComponent(Toggles[i]);
            toggles[i].btnon = Engine.Obj("on", t).Add<UISprite>();
            toggles[i].btnoff = Engine.Obj("off", t).Add<UISprite>();
        }
    }

    [Fact]
    public void EachToggleFlipsItsPrefSpritesAndSound()
    {
        Engine.Scene(1, Options);
        Host.Step();
        Assert.Same(bgm, music.clip);
        foreach (dynamic t in toggles)
            Press((Component)t, "ButtonOnClick");
        // 1 is off for sound, effects and tutorial, on for the quiz; the "on" button shows while off.
        Assert.Equal(new[] { 1, 1, 1, 1 }, Keys.Select(k => PlayerPrefs.GetInt(k)));
        Assert.Equal(new[] { 1f, 1f, 0f, 1f }, toggles.Select(t => (float)t.btnon.alpha));
        Assert.Equal(new[] { 0f, 0f, 1f, 0f }, toggles.Select(t => (float)t.btnoff.alpha));
        Assert.Same(mute, music.clip);
        Assert.True(music.isPlaying);
        Assert.Equal(0f, effect.volume);

        // A second tap sets all keys back to 0, restores the bgm clip and sets effect volume back
        // to 1.
        foreach (dynamic t in toggles)
            Press((Component)t, "ButtonOnClick");
        Assert.Equal(new[] { 0, 0, 0, 0 }, Keys.Select(k => PlayerPrefs.GetInt(k)));
        Assert.Equal(new[] { 0f, 0f, 1f, 0f }, toggles.Select(t => (float)t.btnon.alpha));
        Assert.Same(bgm, music.clip);
        Assert.Equal(1f, effect.volume);
    }

    [Theory]
    [InlineData(0, 1f)]
    [InlineData(1, 1f)]
    [InlineData(2, 0f)]
    [InlineData(3, 1f)]
    public void ASavedOneIsOffForSoundEffectsAndTutorialButOnForTheQuiz(int toggle, float onButtonAlpha)
    {
        // Host.Reset clears the preferences so only the one saved key is set. Only the sound key
        // changes the clip to mute, and only the effect key zeroes the volume.
        Host.Reset();
        PlayerPrefs.SetInt(Keys[toggle], 1);
        Engine.Scene(1, Options, false);
        Host.Step();
        Assert.Equal(onButtonAlpha, (float)toggles[toggle].btnon.alpha);
        Assert.Equal(1f - onButtonAlpha, (float)toggles[toggle].btnoff.alpha);
        Assert.Same(toggle == 0 ? mute : bgm, music.clip);
        Assert.Equal(toggle == 1 ? 0f : 1f, effect.volume);
    }

    /// <summary>
    /// Credit entries start inactive with a padding of 40, holding a label for text or a sprite for
    /// lines and the end mark.
    /// </summary>
    static GameObject Item(GameObject root, string name, bool label)
    {
        GameObject go = Engine.Obj(name, root);
        if (label)
            go.Add<UILabel>();
        else
            go.Add<UISprite>();
        go.Add<CreditPadding>().padding = 40;
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// Logo with its anchor disabled, then text, localized name, line, mail and right entries. A
    /// tap on Background calls OnClickEventListener.
    /// </summary>
    void Credits()
    {
        GameObject root = Engine.Obj("Credits");
        credits = root.Add<CreditDynamicSetting>();
        credits.tp = root.Add<TweenPosition>();
        credits.tp.enabled = false;
        credits.logo = new[] { Engine.Obj("logo0", root) };
        credits.logo[0].Add<UISprite>();
        credits.logo[0].Add<UIAnchor>().enabled = false;
        credits.logo[0].Add<CreditSpriteAnchor>();
        credits.text = new[] { Item(root, "text0", true), Item(root, "text1", true) };
        credits.name = new[] { Item(root, "name0", true), Item(root, "name1", true), Item(root, "name2", true) };
        foreach (GameObject n in credits.name)
            n.Add<UILocalize>();
        credits.line = new[] { Item(root, "line0", false) };
        credits.mail = new[] { Item(root, "mail0", true) };
        credits.right = Item(root, "right", false);
        GameObject back = Engine.Obj("Background");
        back.Add<FromCreditToHome>();
        back.Add<UIButtonMessage>().functionName = "OnClickEventListener";
    }

    [Fact]
    public void CreditsLayOutTheBundledEntriesInOrderAndATapGoesHome()
    {
        Engine.Scene(9, Credits);
        Host.Run(3f);
        // After three seconds the entries are ordered as the bundled credit data lays them out,
        // the logo anchor is enabled, and name paddings are rewritten from 40 to 93, 26 and 93.
        Assert.Equal(new[] { "logo0", "text0", "name0", "name1", "line0", "text1", "name2", "mail0", "right" }, credits.mList.Select(g => g.name));
        Assert.True(credits.logo[0].GetComponent<UIAnchor>().enabled);
        Assert.Equal(new[] { 93f, 26f, 93f }, credits.name.Select(n => n.GetComponent<CreditPadding>().padding));
        Assert.Equal(new[] { "Solar Eclipse", "credit_name_director", "credit_name_programmer", "Special thanks", "credit_name_advisor" },
            credits.mList.Select(g => g.GetComponent<UILabel>()).Where(l => l != null && l.text != "").Select(l => l.text));
        // Each entry sits below the previous one at -(|above y| + above height + own padding). For
        // example, an entry above at -100 with height 30, followed by padding 93, puts the next
        // entry at -223.
        for (int i = 1; i < credits.mList.Count; i++)
        {
            Transform above = credits.mList[i - 1].transform, item = credits.mList[i].transform;
            float below = Math.Abs(above.localPosition.y) + above.GetComponent<UIWidget>().height + item.GetComponent<CreditPadding>().padding;
            Assert.Equal(-below, item.localPosition.y);
        }
        // Tapping the background loads the main level.
        Engine.Tap(GameObject.Find("Background"));
        Assert.Equal("main", Application.loadedLevelName);
    }

    /// <summary>
    /// Content scene: GameManager with menu and purchase panels, the final board, the redirect
    /// panel, arrow buttons, and seven quick menu buttons quick0 to quick6 that call move.
    /// </summary>
    void Content()
    {
        builds++;
        GameObject root = Engine.Obj("GameManager");
        gm = root.Add<GameManager>();
        gm.menuPanel = Panel("menu");
        gm.purchasePanel = Panel("purchase");
        root.Add<SceneControl>();
        root.Add<EscapeManager>();
        board = Engine.Obj("FinalBoard").Add<FinalBoardMethod>();
        board.panel = Panel("final");
        Engine.Obj("Redirect").Add<RedirectManager>().panel = Panel("redirect");
        Engine.Obj("Arrows").Add<sceneButton>();
        for (int d = 0; d < 7; d++)
        {
            GameObject q = Engine.Obj("quick" + d);
            q.Add<QuickMenuControl>();
            q.Add<UIButtonMessage>().functionName = "move";
        }
    }

    /// <summary>Content scenes built for every content level, GlobalValue and GlobalMethod kept from the launch.</summary>
    void Navigate(int level)
    {
        Host.Reset();
        // Every level in Program.BuildList gets this builder. The global object is made only on
        // the first build and survives loads through DontDestroyOnLoad, and levels 2 to 7 get the
        // content scene.
        Host.Start(Program.BuildList, (l, n) =>
        {
            if (builds == 0)
            {
                GameObject kept = Engine.Obj("Global");
                kept.Add<GlobalValue>();
                kept.Add<GlobalMethod>();
                UnityEngine.Object.DontDestroyOnLoad(kept);
            }
            if (l > 1 && l < 8)
                Content();
        }, level);
        Host.Step();
    }

    [Fact]
    public void ContentSceneMenusBoardAndButtonsDoWhatTheySay()
    {
        Navigate(4);
        Press(gm, "OpenMenuPopup");
        Assert.Equal(1f, gm.menuPanel.alpha);
        Press(gm, "CloseMenuPopup");
        Assert.Equal(0f, gm.menuPanel.alpha);
        Press(gm, "OpenPurchasePanel");
        Assert.Equal(1f, gm.purchasePanel.alpha);
        Press(gm, "ClosePurchasePanel");
        // Closing the purchase panel deactivates its object rather than lowering its alpha.
        Assert.False(gm.purchasePanel.gameObject.activeSelf);
        Press(board, "OpenPanel");
        Assert.Equal(1f, board.panel.alpha);
        // GoReview opens the store page for the app id, and GoFacebook calls the FacebookAndroid
        // bridge with the app name.
        Press(board, "GoReview");
        Press(board, "GoFacebook");
        Assert.Equal("https://play.google.com/store/apps/details?id=com.dorlefen.solareclipse", Application.OpenedUrls.Single());
        Assert.Contains("name=solareclipse", FacebookAndroid.Calls.Last());
        Press(board, "ClosePanel");
        Assert.Equal(0f, board.panel.alpha);

        // Trace of builds: Navigate(4) makes 1, next to 5 makes 2, prev to 4 makes 3, and reset
        // reloads 4 for 4 in total.
        Press(gm, "next");
        Assert.Equal(5, Application.loadedLevel);
        Press(gm, "prev");
        Assert.Equal(4, Application.loadedLevel);
        Press(gm, "reset");
        Assert.Equal(4, Application.loadedLevel);
        Assert.Equal(4, builds);
        Press(GameObject.Find("Arrows").transform, "nextButton");
        Assert.Equal(5, Application.loadedLevel);
        Press(GameObject.Find("Arrows").transform, "previousButton");
        Assert.Equal(4, Application.loadedLevel);
        Press(board, "GoHome");
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void OnlyTheFirstSceneMoveCountsUntilTheNextSceneHasLoaded()
    {
        Navigate(4);
        // home is called before the move to 5 has loaded, so only next takes effect. Once the
        // scene has loaded, prev works again.
        gm.next();
        gm.home();
        Host.Step();
        Assert.Equal(5, Application.loadedLevel);
        gm.prev();
        Host.Step();
        Assert.Equal(4, Application.loadedLevel);
    }

    [Theory]
    [InlineData(0, 1)]
    [InlineData(1, 2)]
    [InlineData(2, 4)]
    [InlineData(5, 4)]
    [InlineData(6, 7)]
    public void AQuickMenuDigitLoadsItsSceneOpensTheRedirectPanelOrGoesToModi6(int digit, int level)
    {
        Navigate(4);
        UIPanel redirect = RedirectManager.instance.panel;
        Engine.Tap(GameObject.Find("quick" + digit));
        Assert.Equal(level, Application.loadedLevel);
        Assert.Equal(digit > 1 && digit < 6 ? 1f : 0f, redirect.alpha);
    }

    /// <summary>
    /// Notice popup with its loading indicator hidden.
    /// </summary>
    static NotiControl Notice()
    {
        GameObject popup = Engine.Obj("Notice");
        NotiControl noti = popup.Add<NotiControl>();
        noti.loading = Engine.Obj("Loading", popup);
        noti.loading.SetActive(false);
        return noti;
    }

    [Fact]
    public void NoticeBoardPostsItsFieldsThenOpensTheBoardWithTheSid()
    {
        Program.SetUpDevice();
        using StubServer server = new StubServer(Program.ServerData);
        server.Start();
        string file = Path.Combine(Application.persistentDataPath, "notidata.txt");
        // The first line of notidata.txt is the board URL that is posted to and then opened.
        File.WriteAllText(file, server.Url + "notice\nsecond line\n");
        new GameObject().AddComponent<Initialize>().ReceiveID("push-9");
        PlayerPrefs.SetString("Language", "English");
        NotiControl noti = null;
        Engine.Scene(1, () => noti = Notice(), false);
        Press(noti, "openBoard");
        Host.Step(2);
        // The post sends the fields in this order and uses the push id received through
        // Initialize. The board then opens with sid=1 appended, the file is deleted, and both the
        // popup and the loading indicator are hidden.
        Post post = server.Posts.Single();
        Assert.Equal("/notice", post.Path);
        Assert.Equal(new[] { "appID=solareclipse", "sceneNumber=0", "pushID=push-9", "phoneNumber=0", "language=English", "redirectUrl=" + server.Url + "notice" },
            post.Fields.Select(f => f.Key + "=" + f.Value));
        Assert.Equal(server.Url + "notice?sid=1", Application.OpenedUrls.Single());
        Assert.False(File.Exists(file));
        Assert.False(noti.gameObject.activeSelf);
        Assert.False(noti.loading.activeSelf);
    }

    [Fact]
    public void NoticeBoardIsHiddenWithoutItsFileAndAFailedPostKeepsTheFile()
    {
        Program.SetUpDevice();
        NotiControl noti = null;
        Engine.Scene(1, () => noti = Notice(), false);
        // Without the notice file the popup hides itself on scene start.
        Assert.False(noti.gameObject.activeSelf);

        // The stub is started and then disposed, giving a URL that no longer answers.
        StubServer stopped = new StubServer(Program.ServerData);
        stopped.Start();
        stopped.Dispose();
        string file = Path.Combine(Application.persistentDataPath, "notidata.txt");
        File.WriteAllText(file, stopped.Url + "notice\n");
        Engine.Scene(1, () => noti = Notice(), false);
        Assert.True(noti.gameObject.activeSelf);
        // A failed post opens no URL and keeps the file, but still hides the popup and the loading
        // indicator.
        Press(noti, "openBoard");
        Host.Step(2);
        Assert.Empty(Application.OpenedUrls);
        Assert.True(File.Exists(file));
        Assert.False(noti.gameObject.activeSelf);
        Assert.False(noti.loading.activeSelf);
    }
}

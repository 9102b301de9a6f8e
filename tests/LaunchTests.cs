/*
 * Drives the launch scene against a local StubServer to check first-launch seeding and content
 * sync, device-data intake, the version check, language mapping, answer posting and queueing, and
 * the Java plugin bridge. Each test makes a fresh device root with Program.SetUpDevice, and Launch
 * then builds level 0 aimed at the stub or at an unreachable address. Host steps frames until a
 * condition holds or a time limit passes. Results are read back from the synced JSON files,
 * PlayerPrefs, the stub's recorded posts and AndroidJavaClass.Calls.
 */
using System.IO;
using System.Linq;
using Server;
using UnityEngine;
using Xunit;

// Launch and content sync, answer reporting, the ad and push plugin.
public class LaunchTests
{
    /// <summary>
    /// Device root from Program.SetUpDevice; it must be set before Local or Launch is used.
    /// </summary>
    string root;
    /// <summary>
    /// Stub server of the latest Launch; each Launch replaces the reference, and each test disposes
    /// it at its end.
    /// </summary>
    StubServer server;

    /// <summary>
    /// Path of a synced content file under the device root, e.g. Local("credit") ends in the app
    /// folder with the "_credit.json" suffix.
    /// </summary>
    string Local(string kind)
    {
        return Path.Combine(root, "sdcard/", Program.AppFolder, "com_dorlefen_solareclipse_" + kind + ".json");
    }

    /// <summary>
    /// A null serverRoot falls back to Program.ServerData. When serverUp is false the stub is built
    /// but never started, and the scene gets port 9 on loopback instead of the stub's Url.
    /// </summary>
    void Launch(string serverRoot = null, bool serverUp = true)
    {
        server = new StubServer(serverRoot ?? Program.ServerData);
        if (serverUp)
            server.Start();
        string url = serverUp ? server.Url : "http://127.0.0.1:9/";
        Engine.Scene(0, () => Program.BuildFirstScene(root, url), false);
    }

    [Fact]
    public void FirstLaunchTakesDeviceDataSeedsThenSyncsContentAndMovesOn()
    {
        root = Program.SetUpDevice();
        // Device data carries the push id and the language code "ja" that the launch is expected
        // to take over.
        Program.WriteDeviceData("push-1", "ja");
        Launch();
        // Within one second both files exist at version 1, seeded before the server copies arrive.
        Assert.True(Host.RunUntil(() => File.Exists(Local("question")) && File.Exists(Local("credit")), 1f));
        Assert.Equal(1, Engine.Version(Local("question")));
        Assert.Equal(1, Engine.Version(Local("credit")));

        // The move to level 1 comes only after at least five seconds of game time, by which point
        // both files have been replaced by the server's version 2.
        Assert.True(Host.RunUntil(() => Application.loadedLevel == 1, 10f));
        Assert.True(Time.time >= 5f);
        Assert.Equal(2, Engine.Version(Local("question")));
        Assert.Equal(2, Engine.Version(Local("credit")));
        // The server's copy answered the version check; its changed name and last entry arrived.
        SimpleJSON.JSONNode credit = SimpleJSON.JSONNode.Parse(File.ReadAllText(Local("credit")));
        Assert.Equal("credit_name_tester|text Thanks for playing", (string)credit["6"]["text"] + "|" + (string)credit["8"]["title"] + " " + (string)credit["8"]["text"]);
        // The device data ends up in PlayerPrefs ("ja" becomes the Japanese language name, ios
        // becomes 1) and its file is deleted.
        Assert.Equal("push-1", PlayerPrefs.GetString("pushID"));
        Assert.Equal("日本語", PlayerPrefs.GetString("Language"));
        Assert.Equal(1, PlayerPrefs.GetInt("ios"));
        Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "deviceData.txt")));
        // The plugin sees exactly three Java calls in this order.
        Assert.Equal(new[] { "init", "SetNativeData", "startSession" }, AndroidJavaClass.Calls.Select(c => c.method));
        server.Dispose();
    }

    [Fact]
    public void OfflineLaunchSeedsFromResourcesAndStillMovesOn()
    {
        // Offline, both files stay at the version 1 seeded from resources, the level still
        // changes, and ios stays 0.
        root = Program.SetUpDevice(2048, 1536);
        Application.internetReachability = NetworkReachability.NotReachable;
        Launch();
        Assert.True(Host.RunUntil(() => Application.loadedLevel == 1, 10f));
        Assert.Equal(1, Engine.Version(Local("question")));
        Assert.Equal(1, Engine.Version(Local("credit")));
        Assert.Equal(0, PlayerPrefs.GetInt("ios"));
        server.Dispose();
    }

    [Theory]
    [InlineData("1.10.0", "1.2.3", true)]
    [InlineData("1.2.3", "1.2.10", false)]
    public void VersionCheckPacksMajorMinorPatchIntoOneNumber(string client, string serverVersion, bool isTest)
    {
        root = Program.SetUpDevice();
        string data = Path.Combine(root, "server");
        Directory.CreateDirectory(data);
        // version.json nests the version under the app key, then under "android".
        File.WriteAllText(Path.Combine(data, "version.json"), "{\"solareclipse\": {\"android\": \"" + serverVersion + "\"}}");
        PlayerPrefs.SetString("version", client);
        PlayerPrefs.SetString("pushID", "known");
        Launch(data);
        Assert.True(Host.RunUntil(() => Application.loadedLevel == 1, 10f));
        Assert.Equal(isTest, GlobalValue.instance.isTestVersion);
        server.Dispose();
    }

    [Theory]
    [InlineData("ko-KR", "한국어")]
    [InlineData("kr", "한국어")]
    [InlineData("ja", "日本語")]
    [InlineData("zh-CN", "中文")]
    [InlineData("china", "中文")]
    [InlineData("fr", "English")]
    public void DeviceLanguageMapsToALanguageOnce(string lang, string language)
    {
        Host.Reset();
        Initialize init = new GameObject().AddComponent<Initialize>();
        // Only the first call maps a language; the second call with "kr" leaves it unchanged.
        // Unknown codes such as "fr" map to English.
        init.ReceiveLang(lang);
        init.ReceiveLang("kr");
        Assert.Equal(language, PlayerPrefs.GetString("Language"));
    }

    [Fact]
    public void AnAnswerIsPostedAsOneBacktickRecord()
    {
        root = Program.SetUpDevice();
        PlayerPrefs.SetString("pushID", "p7");
        Launch();
        // Traced record: app id, pushID "p7", first index 1, second index 3 plus one giving 4,
        // then "1" and "12.5", joined by backticks and sent as the user_response field. On success
        // nothing is left under quizData.
        GlobalMethod.instance.Throw(1, 3, "1", "12.5", true);
        Host.Step(2);
        Assert.Equal("com.dorlefen.solareclipse`p7`1`4`1`12.5", server.Posts.Single().Fields.Single(f => f.Key == "user_response").Value);
        Assert.False(PlayerPrefs.HasKey("quizData"));
        server.Dispose();
    }

    [Fact]
    public void FailedAnswersQueueAndAReplayClearsTheQueue()
    {
        root = Program.SetUpDevice();
        PlayerPrefs.SetString("pushID", "p7");
        Launch(serverUp: false);
        // With the stub not started, both answers fail and queue in order, joined by '~'. Their
        // second indices 0 and 1 become 1 and 2 in the records.
        GlobalMethod.instance.Throw(0, 0, "1", "3.5", true);
        GlobalMethod.instance.Throw(0, 1, "0", "4", true);
        Host.Step(2);
        string queued = "com.dorlefen.solareclipse`p7`0`1`1`3.5~com.dorlefen.solareclipse`p7`0`2`0`4";
        Assert.Equal(queued, PlayerPrefs.GetString("quizData"));
        // With the server unreachable the launch still moves on.
        Assert.True(Host.RunUntil(() => Application.loadedLevel == 1, 10f));

        // A replay that fails again keeps the queue as it was.
        Launch(serverUp: false);
        Host.Step(2);
        Assert.Equal(queued, PlayerPrefs.GetString("quizData"));

        // Once the server is up, the relaunch replays each queued record as its own post, in queue
        // order, and then deletes the key.
        Launch();
        Host.Step(2);
        Assert.Equal(queued.Split('~'), server.Posts.Select(p => p.Fields[0].Value));
        Assert.False(PlayerPrefs.HasKey("quizData"));
        server.Dispose();
    }

    [Fact]
    public void AReplayThatGetsThroughTakesOnlyItsOwnRecordFromTheQueue()
    {
        root = Program.SetUpDevice();
        PlayerPrefs.SetString("pushID", "p7");
        Launch();
        Host.Step();
        string second = "com.dorlefen.solareclipse`p7`0`2`0`4";
        PlayerPrefs.SetString("quizData", "com.dorlefen.solareclipse`p7`0`1`1`3.5~" + second);
        // Passing false replays a record. On success only the matching first record leaves the
        // queue.
        GlobalMethod.instance.Throw(0, 0, "1", "3.5", false);
        Host.Step(2);
        Assert.Equal(second, PlayerPrefs.GetString("quizData"));
        // The other replay fails and stays queued.
        GlobalValue.instance.dataThrowURL = "http://127.0.0.1:9/useranswer.php";
        GlobalMethod.instance.Throw(0, 1, "0", "4", false);
        Host.Step(2);
        Assert.Equal(second, PlayerPrefs.GetString("quizData"));
        server.Dispose();
    }

    [Fact]
    public void PluginCallsReachTheJavaClassAndAndroidOnlyOnesAreSkippedElsewhere()
    {
        Host.Reset();
        AdFresca.Plugin plugin = AdFresca.Plugin.Instance;
        // Forwarded calls keep their arguments. IncrCustomParameter with no amount sends 1.
        plugin.SetGCMSenderId("sender");
        plugin.IncrCustomParameter("level");
        plugin.SetCustomParameter(2, true);
        // On the iPhone platform SetGCMSenderId("other") records nothing, while Load still reaches
        // the Java class with argument 1.
        Application.platform = RuntimePlatform.IPhonePlayer;
        plugin.SetGCMSenderId("other");
        plugin.Load();
        Assert.Equal(new[] { "setGCMSenderId(sender)", "incrCustomParameter(level,1)", "setCustomParameter(2,True)", "load(1)" },
            AndroidJavaClass.Calls.Select(c => c.method + "(" + string.Join(",", c.args) + ")"));
        Assert.All(AndroidJavaClass.Calls, c => Assert.Equal("com.dorlefen.vs.VSPlugin", c.className));
    }
}

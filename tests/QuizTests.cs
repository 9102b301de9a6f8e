/*
 * Drives the quiz scene end to end on a simulated device. Device lays down a cached quiz file and
 * a local server that may hold a newer copy. BuildQuiz then wires the scene's managers, panels and
 * message buttons by hand, and the tests tap through the guide, the answers, the results and the
 * explanations. Device must run before BuildQuiz, because BuildQuiz reads root and server.Url for
 * the GameManager's paths. The answer helpers find options by label text, so they work whatever
 * order the shuffle deals them in, and every test disposes the server before it ends.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Server;
using UnityEngine;
using Xunit;

// The quiz, results and explanations.
public class QuizTests
{
    /// <summary>
    /// Device writes both the cached copy and the server copy under this name, and the version test
    /// reads the saved file back from it.
    /// </summary>
    const string QuizFile = "com_dorlefen_solareclipse_question.json";
    /// <summary>
    /// Quiz writes one question array per key here; the language preference selects a key, and an
    /// unlisted language such as Deutsch falls back to en.
    /// </summary>
    static readonly string[] Langs = { "en", "kr", "jp", "cn" };
    /// <summary>
    /// Per-test device directory from Program.SetUpDevice; the cached folders, the server data
    /// folder and the sdcard paths in BuildQuiz all sit under it.
    /// </summary>
    string root;
    StubServer server;
    QuizManager qm;
    QuizDataLoader loader;
    ResultManager rm;
    DescriptionManager dm;
    /// <summary>
    /// These buttons are kept so tests can tap them. The close object is shared by QuizDataLoader,
    /// WWWHelper and the quiz manager, and the offline test expects it to stay inactive.
    /// </summary>
    GameObject guideBtn, resultBtn, errorBtn, moveBtn, kimClose;
    GameObject[] explainBtns;

    /// <summary>A quiz in four languages, one question per answer count given, answer1 right; the second
    /// question's explanation is too long for its board.</summary>
    static string Quiz(int version, string tag, params int[] answers)
    {
        // Quiz(2, "local", 4, 3) gives each language two questions: q0 with answers a01 to a04,
        // scene 6 and "Fits.", and q1 with a11 to a13, scene 5 and a 510-character description of
        // 30 repeats.
        Dictionary<string, object> quiz = new Dictionary<string, object> { ["version"] = version, ["language"] = Langs };
        foreach (string l in Langs)
        {
            quiz[l] = answers.Select((n, j) =>
            {
                // The tag ends every question text, so a test tells a local, server or file copy
                // apart by reading the question label, e.g. "jp q1 server".
                Dictionary<string, object> q = new Dictionary<string, object> { ["question"] = l + " q" + j + " " + tag, ["scene"] = 6 - j,
                    ["description"] = j == 0 ? "Fits." : string.Concat(Enumerable.Repeat("Too long to fit. ", 30)) };
                // Answer 1 is always written first and is the right one; Answer later finds it by
                // its a{q}1 suffix, whatever slot the shuffle gives it.
                for (int k = 1; k <= n; k++)
                    q["answer" + k] = l + " a" + j + k;
                return q;
            }).ToArray();
        }
        return JsonSerializer.Serialize(quiz);
    }

    /// <summary>A device with the quiz cached under that sdcard root (version 2, "local"), and the server
    /// stand-in holding one of that version ("server"; none for 0).</summary>
    void Device(string cached = "sdcard", int serverVersion = 0, bool online = true)
    {
        // The device root must exist before the server folder and the cached quiz are written
        // beneath it.
        root = Program.SetUpDevice();
        string data = Directory.CreateDirectory(Path.Combine(root, "server")).FullName;
        // A null cached folder writes no local file at all, so the quiz has only the server or the
        // bundled resource to fall back on.
        if (cached != null)
            File.WriteAllText(Directory.CreateDirectory(Path.Combine(root, cached, Program.AppFolder)).FullName + "/" + QuizFile, Quiz(2, "local", 4, 3));
        // The server copy carries the requested version, so only a version above the cached 2
        // should beat the local file; 0 leaves the server folder empty.
        if (serverVersion > 0)
            File.WriteAllText(Path.Combine(data, QuizFile), Quiz(serverVersion, "server", 4, 3));
        server = new StubServer(data);
        server.Start();
        // Offline is set only through the reachability flag; the server itself is still started.
        if (!online)
            Application.internetReachability = NetworkReachability.NotReachable;
    }

    static UIPanel Panel(string name)
    {
        UIPanel panel = Engine.Obj(name).Add<UIPanel>();
        // Panels start hidden at alpha 0; the tests read alpha 1 as opened and 0 as closed.
        panel.alpha = 0;
        return panel;
    }

    /// <summary>
    /// Builds a tappable sprite whose UIButtonMessage calls method by name on target; a null target
    /// leaves message.target null, as the explanation buttons use.
    /// </summary>
    static GameObject Button(string name, Component target, string method, Component parent = null)
    {
        GameObject b = Engine.Obj(name, parent?.gameObject);
        b.Add<UISprite>();
        b.Add<BoxCollider>();
        UIButtonMessage message = b.Add<UIButtonMessage>();
        message.target = target?.gameObject;
        message.functionName = method;
        return b;
    }

    /// <summary>The quiz scene (with the GameManager unless one was kept from the launch).</summary>
    void BuildQuiz(bool manager = true)
    {
        // The launch test passes false so that the GameManager kept from the first scene is used
        // instead of a second one.
        if (manager)
        {
            GameObject gm = Engine.Obj("GameManager");
            GlobalValue value = gm.Add<GlobalValue>();
            // The two sdcard roots match the folder names Device may cache under, so a quiz cached
            // in either location can be found.
            value.local_File_URL = Path.Combine(root, "sdcard") + "/";
            value.local_File_URL2 = Path.Combine(root, "sdcard2") + "/";
            value.dorlefen_URL = server.Url;
            value.dataThrowURL = server.Url + "useranswer.php";
            gm.Add<GlobalMethod>();
        }
        GameObject quizObj = Engine.Obj("QuizManager");
        qm = quizObj.Add<QuizManager>();
        quizObj.Add<AnswerTimer>();
        qm.board = Panel("QuizBoard");
        qm.loading = Engine.Obj("Loading");
        qm.loading.Add<LoadingControl>();
        qm.loading_text = Engine.Obj("LoadingText");
        qm.QuestionLabel = Engine.Obj("Question", Engine.Obj("QuestionBox", qm.board.gameObject)).Add<UILabel>();
        qm.QuestionLabel.transform.parent.gameObject.Add<UISprite>();
        qm.closeBtn = Button("Close", qm, "OnClickCloseButton", qm.board).GetComponent<UISprite>();
        qm.nextBtn = Button("Check", qm, "AnswerCheck", qm.board).GetComponent<UISprite>();
        qm.Table = Engine.Obj("Table", qm.board.gameObject);
        // Item is the answer template, kept inactive and outside Table, so Shown lists only the
        // clones the quiz puts under Table.
        qm.Item = Engine.Obj("Item");
        qm.Item.Add<UISprite>();
        qm.Item.Add<BoxCollider>();
        qm.Item.Add<CheckAnswerScript>();
        Engine.Obj("Text", qm.Item).Add<UILabel>();
        qm.Item.SetActive(false);
        qm.numberLabel = Engine.Obj("Number", qm.board.gameObject).Add<UILabel>();
        qm.WrongImage = Engine.Obj("Wrong");
        qm.CorrectImage = Engine.Obj("Correct");
        qm.WrongImage.SetActive(false);
        qm.CorrectImage.SetActive(false);
        qm.GuidePopupPanel = Panel("Guide");
        guideBtn = Button("GuideOk", qm, "OnOpenQuizBoard", qm.GuidePopupPanel);
        qm.PopupPanel = Panel("Popup");
        resultBtn = Button("ToResults", qm, "ShowResultPanel", qm.PopupPanel);
        qm.ErrorBoard = Panel("ErrorBoard");
        errorBtn = Button("ErrorOk", qm, "OnOpenKimBoardInError", qm.ErrorBoard);

        rm = Engine.Obj("ResultManager").Add<ResultManager>();
        rm.ResultBoard = Panel("ResultBoard");
        rm.results = new[] { Engine.Obj("Result0", rm.ResultBoard.gameObject).Add<UISprite>(), Engine.Obj("Result1", rm.ResultBoard.gameObject).Add<UISprite>() };
        // The explanation buttons carry no message target; the ClickDescription num, default on
        // the first and 1 on the second, decides which question's explanation opens, as the
        // results test shows.
        explainBtns = new[] { 0, 1 }.Select(i => Button("Explain" + i, null, "OnClickDescriptionButton", rm.results[i])).ToArray();
        explainBtns[1].Add<ClickDescription>().num = 1;
        explainBtns[0].Add<ClickDescription>();
        rm.KimWordBoard = Panel("KimWordBoard");
        kimClose = qm.KimWordCloseBtn = Engine.Obj("KimWordClose", rm.KimWordBoard.gameObject);

        WWWHelper helper = Engine.Obj("WWWHelper").Add<WWWHelper>();
        helper.KimWordCloseBtn = kimClose;
        helper.loading = qm.loading;
        loader = Engine.Obj("QuizDataLoader").Add<QuizDataLoader>();
        loader.kimBoardCloseBtn = kimClose;

        dm = Engine.Obj("DescriptionManager").Add<DescriptionManager>();
        dm.panel = Panel("DescriptionBoard");
        dm.questionLabel = Engine.Obj("Question", dm.panel.gameObject).Add<UILabel>();
        dm.descriptionSprite = Engine.Obj("Box", dm.panel.gameObject).Add<UISprite>();
        dm.dragPanel = Engine.Obj("Drag", dm.descriptionSprite.gameObject);
        // The drag panel and the scrollbar are what the results test expects to be shown only for
        // an explanation too long for its box.
        dm.descripitonLabel = Engine.Obj("Description", dm.dragPanel).Add<UILabel>();
        dm.descripitonLabel.gameObject.Add<UIAnchor>();
        dm.scrollbar = Engine.Obj("ScrollBar", dm.panel.gameObject);
        dm.scrollbar.Add<UIScrollBar>();
        dm.label = Engine.Obj("To", dm.panel.gameObject).Add<UILabel>();
        moveBtn = Button("Move", dm, "OnMoveScene", dm.panel);
    }

    void StartQuiz()
    {
        // Builds level 8 with the quiz scene and waits up to five seconds for loader.isLoading,
        // after which callers read the first question label.
        Engine.Scene(8, () => BuildQuiz(), false);
        Assert.True(Host.RunUntil(() => loader.isLoading, 5f));
    }

    List<GameObject> Shown()
    {
        // Lists only the active children of Table in transform order, so only the answers
        // currently offered count: four for q0, then three for q1.
        return qm.Table.transform.Cast<Transform>().Select(t => t.gameObject).Where(g => g.activeSelf).ToList();
    }

    static string Text(GameObject item)
    {
        return item.GetComponentInChildren<UILabel>().text;
    }

    /// <summary>The right answer of question q (answer1) or a wrong one, wherever the shuffle put it.</summary>
    GameObject Answer(int q, bool right)
    {
        // For q 0 the right answer is the label ending " a01"; the wrong answer is the first shown
        // label that does not end that way.
        return Shown().First(g => Text(g).EndsWith(" a" + q + "1") == right);
    }

    void Check()
    {
        Engine.Tap(qm.nextBtn.gameObject);
    }

    // Seeds that put the right answer of the first question in slots 0, 3 and 1.
    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    public void TheQuizAsksInTheChosenLanguageAndChecksTimesAndReportsEachAnswer(int seed)
    {
        Device();
        PlayerPrefs.SetString("Language", "日本語");
        PlayerPrefs.SetString("pushID", "p1");
        // InitState runs before the scene is built, so the shuffle it drives is fixed for each
        // seed.
        Random.InitState(seed);
        Engine.Scene(8, () => BuildQuiz(), false);
        // Thirty frames in, the loading spinner must already have turned away from zero about z.
        Host.Step(30);
        Assert.NotEqual(0f, qm.loading.transform.localEulerAngles.z);
        Assert.True(Host.RunUntil(() => qm.GuidePopupPanel.alpha == 1f, 5f));
        Assert.False(qm.loading.activeSelf);
        Engine.Tap(guideBtn);
        Assert.Equal(1f, qm.board.alpha);
        Assert.Equal("jp q0 local", qm.QuestionLabel.text);
        Assert.Equal(new[] { "jp a01", "jp a02", "jp a03", "jp a04" }, Shown().Select(Text).OrderBy(s => s));

        // Both answers are located before the first Check, and that Check, made with nothing
        // chosen, must show neither result image.
        GameObject right = Answer(0, true), wrong = Answer(0, false);
        Check();
        Assert.False(qm.WrongImage.activeSelf || qm.CorrectImage.activeSelf);
        Engine.Tap(right);
        // Selection is single: tapping the wrong answer after the right one leaves the right one
        // on btn_select and marks only the wrong one btn_select_push.
        Engine.Tap(wrong);
        Assert.Equal("btn_select", right.GetComponent<UISprite>().spriteName);
        Assert.Equal("btn_select_push", wrong.GetComponent<UISprite>().spriteName);
        Check();
        Assert.True(qm.WrongImage.activeSelf);
        // The result image stays up for 0.8 seconds, after which the board has moved on to
        // question 2 of 2.
        Host.Run(0.8f);
        Assert.False(qm.WrongImage.activeSelf);
        Assert.Equal("jp q1 local", qm.QuestionLabel.text);
        Assert.Equal("2/2", qm.numberLabel.text);
        Assert.Equal(new[] { "jp a11", "jp a12", "jp a13" }, Shown().Select(Text).OrderBy(s => s));

        // Waiting a second before answering gives q1 a measurable time, which the second record
        // must report as between 1 and 1.1 seconds.
        Host.Run(1f);
        Engine.Tap(Answer(1, true));
        Check();
        Assert.True(qm.CorrectImage.activeSelf);
        Host.Run(0.8f);
        Assert.Equal(0f, qm.board.alpha);
        Assert.Equal(1f, qm.PopupPanel.alpha);
        // Each post carries a user_response split on backquotes. Of its first five fields, the
        // fourth is the question number and the fifth is 0 for the wrong answer and 1 for the
        // right one; field six is the time taken.
        string[][] records = server.Posts.Select(p => p.Fields.Single(f => f.Key == "user_response").Value.Split('`')).ToArray();
        Assert.Equal(new[] { "com.dorlefen.solareclipse`p1`1`1`0", "com.dorlefen.solareclipse`p1`1`2`1" }, records.Select(r => string.Join("`", r.Take(5))));
        Assert.InRange(float.Parse(records[1][5]), 1f, 1.1f);
        server.Dispose();
    }

    [Theory]
    [InlineData("한국어", "kr")]
    [InlineData("中文", "cn")]
    [InlineData("English", "en")]
    [InlineData("Deutsch", "en")]
    public void QuestionsFollowTheLanguagePref(string language, string code)
    {
        // Offline, so the cached local copy is shown in each language.
        Device(online: false);
        PlayerPrefs.SetString("Language", language);
        StartQuiz();
        Assert.Equal(code + " q0 local", qm.QuestionLabel.text);
        server.Dispose();
    }

    /// <summary>
    /// Rows: a cached file at version 2 is kept against server versions 0 and 2, while a server at
    /// version 3 wins from either sdcard folder or with no cache at all.
    /// </summary>
    [Theory]
    [InlineData("sdcard", 0, "local")]
    [InlineData("sdcard2", 0, "local")]
    [InlineData("sdcard", 2, "local")]
    [InlineData("sdcard", 3, "server")]
    [InlineData("sdcard2", 3, "server")]
    [InlineData(null, 3, "server")]
    public void QuestionsComeFromTheCachedFileOrResourceUnlessTheServerHasAHigherVersion(string cached, int serverVersion, string from)
    {
        Device(cached, serverVersion);
        StartQuiz();
        Assert.Equal("en q0 " + from, qm.QuestionLabel.text);
        if (from == "server")
        {
            // The downloaded quiz is written over the cached file, or into sdcard when nothing was
            // cached, so that file must hold version 3 and the server's jp question 2.
            SimpleJSON.JSONNode saved = SimpleJSON.JSONNode.Parse(File.ReadAllText(Path.Combine(root, cached ?? "sdcard", Program.AppFolder, QuizFile)));
            Assert.Equal("3 jp q1 server", saved["version"].AsInt + " " + (string)saved["jp"][1]["question"]);
        }
        server.Dispose();
    }

    [Fact]
    public void AfterTheLaunchSyncTheQuizTakesInitializesCopy()
    {
        Device(null, 3);
        // Level 0 gets the launch scene pointed at the server, and level 8 gets the quiz scene
        // without its own GameManager.
        Host.Start(Program.BuildList, (l, n) => { if (l == 0) Program.BuildFirstScene(root, server.Url); if (l == 8) BuildQuiz(false); });
        // Reaching level 1 marks the launch sync as done.
        Assert.True(Host.RunUntil(() => Application.loadedLevel == 1, 10f));
        server.Dispose();
        // Now the server is gone and the file holds version 9, yet the quiz must still show the
        // server question, so it uses the copy loaded at launch rather than rereading the file.
        File.WriteAllText(Path.Combine(root, "sdcard", Program.AppFolder, QuizFile), Quiz(9, "file", 4, 3));
        Application.LoadLevel("quiz");
        Host.Step();
        Assert.True(Host.RunUntil(() => loader.isLoading, 5f));
        Assert.Equal("en q0 server", qm.QuestionLabel.text);
    }

    [Fact]
    public void OfflineWithNoCachedQuizTheBundledOneLoadsAndTheErrorBoardLeadsToTheKimWordBoard()
    {
        Device(null, online: false);
        StartQuiz();
        // With no cache and no network, the bundled quiz resource supplies the first question.
        Assert.Equal("In which phase is the Moon during a solar eclipse?", qm.QuestionLabel.text);
        Assert.False(kimClose.activeSelf);
        // Nothing in the code opens the error board; the scene does, through this method.
        qm.OnOpenErrorBoard();
        // The error button must close the error board and open the word board while the close
        // object stays inactive.
        Engine.Tap(errorBtn);
        Assert.Equal(0f, qm.ErrorBoard.alpha);
        Assert.Equal(1f, rm.KimWordBoard.alpha);
        Assert.False(kimClose.activeSelf);
        server.Dispose();
    }

    [Fact]
    public void ResultsShowEachAnswerAndAnExplanationScrollsOnlyWhenLongAndMovesToItsScene()
    {
        Device();
        StartQuiz();
        Engine.Tap(guideBtn);
        // Answering q0 right and q1 wrong fixes the result icons as correct, then wrong.
        Engine.Tap(Answer(0, true));
        Check();
        Host.Run(0.8f);
        Engine.Tap(Answer(1, false));
        Check();
        Host.Run(0.8f);
        Engine.Tap(resultBtn);
        Assert.Equal(0f, qm.PopupPanel.alpha);
        Assert.Equal(1f, rm.ResultBoard.alpha);
        Assert.Equal(new[] { "icon_correct", "icon_wrong" }, rm.results.Select(r => r.spriteName));

        // The long explanation is opened first so that opening the short one afterwards must hide
        // the drag panel and scrollbar again.
        Engine.Tap(explainBtns[1]);
        Assert.True(dm.dragPanel.activeSelf && dm.scrollbar.activeSelf);
        Engine.Tap(explainBtns[0]);
        Assert.Equal(1f, dm.panel.alpha);
        Assert.Equal("en q0 local", dm.questionLabel.text);
        Assert.Equal("Fits.", dm.descripitonLabel.text);
        Assert.False(dm.dragPanel.activeSelf || dm.scrollbar.activeSelf);
        // The label reflects q0's scene 6, and the move button loads modi_6.
        Assert.Equal("To 6", dm.label.text);
        Engine.Tap(moveBtn);
        Assert.True(Host.RunUntil(() => Application.loadedLevelName == "modi_6", 1f));
        server.Dispose();
    }
}

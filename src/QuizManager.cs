/*
 * Runs a multiple-choice quiz board. Update waits until the shared QuizDataLoader has its
 * isLoading flag set, then builds the answer buttons, places each question's answers in random
 * slots and opens the board. OnClickAnswerButton highlights the chosen answer. AnswerCheck
 * compares it with the slot that SwapExample gave to the first answer and reports the result
 * through GlobalMethod.Throw, and after a short pause NextQuestion advances; after the last
 * question it closes the board and opens the popup. All languages share one question list, so
 * index (language order times question count) plus qNum selects the current question.
 */
using System.Collections;
using UnityEngine;

public class QuizManager : MonoBehaviour
{
    public static QuizManager instance
    {
        get
        {
            return _instance;
        }
        set
        {
            _instance = value;
        }
    }
    void Awake()
    {
        // The static instance is set in Awake, so other scripts such as StartQuestion can reach it
        // in their own Start or click handlers.
        _instance = this;

        // sceneNum is sent with each answer through GlobalMethod.Throw; it is 0 when the scene
        // number string is "-2" and 1 for any other value.
        if (GlobalMethod.instance.ReturnSceneNumber() == "-2")
            sceneNum = 0;
        else
            sceneNum = 1;

        time = 0;
        isActiveQuizBoard = false;
        isActivePopupBoard = false;
    }
    private Color normalColor = new Color(1f, 1f, 1f);
    private Color checkColor = new Color(0.296f, 0.257f, 0.054f);

    int sceneNum;
    private string correctAnswer;
    private string solveTime;

    /* Buttons and Boards */
    public UIPanel board;

    /* Loading and Buttons below */
    public GameObject loading;
    public GameObject loading_text;
    public UILabel QuestionLabel;

    public UISprite closeBtn;
    public UISprite nextBtn;

    private Collider closeCollider;
    private Collider nextCollider;


    /* Item List */
    public GameObject Item;
    public GameObject Table;

    /* Event checks */
    public bool isTimer;

    private int index;
    private float loadingTime;

    /* StartQuiz QuestionSetting 때 사용 */
    private UISprite[] answerSprite;
    private UILabel[] answerLabel;
    private BoxCollider[] answerCollider;

    private bool[] isOnClicked;
    public bool[] isCorrect;

    public UILabel numberLabel;

    public GameObject WrongImage;
    public GameObject CorrectImage;
    public GameObject KimWordCloseBtn;

    public GameObject startQuizLoading;
    public UIPanel StartQuizLoadingPanel;
    public UIPanel ErrorBoard;

    int qNum;
    int QuestionLenth;
    int checkNum;

    /* 초기화 되는 시점(play하는 시점)을 코드를 실행하는 시점(start 시점)에 하기 위함 */
    public bool inactiveUpdate;

    AnswerTimer timer;
    QuizDataLoader dataLoader;

    private int correctIndex;
    private int answerLen;
    private float exampleStartX;
    private float exampleStartY;

    public UIPanel PopupPanel;
    public StartQuestion sq;

    /* Guide */
    public UIPanel GuidePopupPanel;
    static QuizManager _instance;

    public bool isActiveQuizBoard;
    public bool isActivePopupBoard;

    private bool isConnect;

    public bool isActiveStartScene;
    private float time;
    private float i;

    void Update()
    {
        if (inactiveUpdate)
            return;

        // Init sets inactiveUpdate, so this setup block runs only once.
        if (QuizDataLoader.instance.isLoading)
        {
            Init();
            QuestionSetting();
            OnOpenQuizBoard();
        }

        else
        {
            // With no loading object assigned, Update only turns the start-quiz indicator at 30
            // degrees per second while isActiveStartScene is set. After 5 seconds it stops itself
            // and calls StartQuestion.StartScene.
            if (loading == null)
            {
                if (isActiveStartScene)
                {
                    time += Time.deltaTime;
                    startQuizLoading.transform.localEulerAngles = new Vector3(0, 0, time * -30);
                    if (time > 5)
                    {
                        isActiveStartScene = false;
                        inactiveUpdate = true;
                        sq.StartScene();
                    }
                }
                return;
            }

            // inactiveUpdate is set before TryConnect, so the connection request is not sent again
            // on later frames.
            inactiveUpdate = true;
            QuizDataLoader.instance.TryConnect();
        }
    }

    IEnumerator checkInternetConnection()
    {
        WWW www = new WWW("http://google.com");
        yield return www;
        // The board is built here only when the request fails; a successful request does nothing.
        if (www.error != null)
        {
            Init();
            QuestionSetting();
        }
    }

    public void OpenPopupPanel()
    {
        // Storing SetStartQuiz as 1 makes StartQuestion.StartQuestionInMain go straight to
        // StartScene on later calls and skip the connection attempt.
        if (GlobalMethod.instance.ReturnSceneNumber() == "-2")
            PlayerPrefs.SetInt("SetStartQuiz", 1);

        isActivePopupBoard = true;
        PopupPanel.alpha = 1;
    }

    public void ClosePopupPanel()
    {
        isActivePopupBoard = false;
        PopupPanel.alpha = 0;
        sq.Close();
    }

    public void OpenGuidePanel()
    {
        GuidePopupPanel.alpha = 1;
    }

    public void OnOpenQuizBoard()
    {
        if (StartQuizLoadingPanel != null)
            StartQuizLoadingPanel.alpha = 1.0f;

        if (GlobalMethod.instance.ReturnSceneNumber() == "-3")
            GuidePopupPanel.alpha = 0;

        // If qNum is already past the last question, the loading panel stays visible and the board
        // does not open. For example, with 5 questions, qNum 5 returns here.
        if (QuestionLenth - 1 < qNum)
            return;

        if (StartQuizLoadingPanel != null)
            StartQuizLoadingPanel.alpha = 0.0f;

        dataLoader.ReturnLauguageOrder();
        // qNum is stepped back so that NextQuestion steps it forward again. This redraws the same
        // question with a fresh language code, index, labels and shuffled answers.
        if (index == dataLoader.ReturnLauguageOrder() * QuestionLenth && GlobalMethod.instance.ReturnSceneNumber() == "-2")
        {
            qNum--;
            NextQuestion();
        }

        board.alpha = 1.0f;

        Resume();

        if (sq != null)
            sq.done = true;
    }

    public void OnOpenErrorBoard()
    {
        ErrorBoard.alpha = 1;
    }

    public void OnOpenKimBoardInError()
    {
        ErrorBoard.alpha = 0;
        KimWordCloseBtn.SetActive(false);
        ResultManager.instance.OnOpenKimWordBard();
    }

    public void OnClickCloseButton()
    {
        isActiveQuizBoard = false;
        board.alpha = 0.0f;
        if (sq != null)
            sq.Close();
        Pause();
    }

    /// <summary>
    /// The choice is stored in checkNum and highlighted. The loop clears any other highlighted
    /// answer, so at most one stays selected. Choosing an answer is what enables the next button.
    /// </summary>
    public void OnClickAnswerButton(int clickNum)
    {
        ActiveNextBtn();

        checkNum = clickNum;
        isOnClicked[clickNum] = true;
        answerLabel[clickNum].color = checkColor;
        answerSprite[clickNum].spriteName = "btn_select_push";

        for (int a = 0; a < dataLoader.questionList[index + qNum].answerLen; a++)
        {
            if (a != clickNum && isOnClicked[a])
            {
                isOnClicked[a] = false;
                answerLabel[a].color = normalColor;
                answerSprite[a].spriteName = "btn_select";
            }
        }
    }

    public void AnswerCheck()
    {
        isTimer = false;
        // The elapsed time is read as text before Reset clears the timer.
        solveTime = timer.time + "";
        timer.Reset();

        InactiveNextButton();
        InactiveCloseButton();

        // correctIndex is the slot where SwapExample put answer[0], so the first answer in the
        // data counts as the correct one.
        if (checkNum == correctIndex)
        {
            correctAnswer = "1";
            ShowCorrectImage();
            isCorrect[qNum] = true;
        }
        else
        {
            correctAnswer = "0";
            ShowWrongImage();
            isCorrect[qNum] = false;
        }

        // Every answer collider is turned off, so no more clicks register during the 0.75 second
        // pause in Checking.
        for (int a = 0; a < answerLen; a++)
            answerCollider[a].enabled = false;
        StartCoroutine(Checking());
    }

    IEnumerator Checking()
    {
        // The result is reported first, then the correct or wrong image stays up for 0.75 seconds
        // before the next question.
        GlobalMethod.instance.Throw(sceneNum, qNum, correctAnswer, solveTime, true);
        yield return new WaitForSeconds(0.75f);
        HideImage();
        NextQuestion();
    }

    public void NextQuestion()
    {
        // Once qNum reaches QuestionLenth - 1, the board closes and the end popup opens instead of
        // advancing.
        if (QuestionLenth - 1 <= qNum)
        {
            OnClickCloseButton();
            OpenPopupPanel();
            return;
        }

        dataLoader.SetLanguageCode();
        // index is recalculated after SetLanguageCode, so a language change takes effect from the
        // next question.
        index = dataLoader.ReturnLauguageOrder() * QuestionLenth;

        InactiveNextButton();
        ActiveCloseBtn();
        qNum++;


        // qNum counts from zero, so the label shows qNum + 1. After moving to qNum 3 of 10, it
        // reads 4/10.
        numberLabel.text = (qNum + 1) + "/" + QuestionLenth;
        QuestionLabel.text = dataLoader.questionList[index + qNum].question;
        ResetExample();
        SwapExample();
    }

    public void initSetting()
    {
        Init();
        QuestionSetting();
    }

    /// <summary>
    /// Init must run before QuestionSetting because it fills dataLoader, QuestionLenth and index,
    /// which QuestionSetting and SwapExample read.
    /// </summary>
    private void Init()
    {
        inactiveUpdate = true;
        dataLoader = QuizDataLoader.instance;
        QuestionLenth = dataLoader.QuestionLength;
        index = dataLoader.ReturnLauguageOrder() * QuestionLenth;

        // isCorrect holds one entry per question and is indexed by qNum.
        isCorrect = new bool[QuestionLenth];

        closeCollider = closeBtn.GetComponent<Collider>();
        nextCollider = nextBtn.GetComponent<Collider>();

        timer = GetComponent<AnswerTimer>();

        if (loading != null)
        {
            loading.SetActive(false);
            loading_text.SetActive(false);
        }

        InactiveNextButton();
        timer.Reset();

        if (GlobalMethod.instance.ReturnSceneNumber() == "-3")
            OpenGuidePanel();
    }

    public void ActiveCloseBtn()
    {
        closeCollider.enabled = true;
        closeBtn.color = Color.white;
    }

    public void InactiveCloseButton()
    {
        closeCollider.enabled = false;
        closeBtn.color = Color.grey;
    }

    public void ActiveNextBtn()
    {
        nextCollider.enabled = true;
        nextBtn.color = Color.white;
    }

    public void InactiveNextButton()
    {
        nextCollider.enabled = false;
        nextBtn.color = Color.grey;
    }

    private void ResetExample()
    {
        // Every label must be cleared to empty here, because SwapExample treats an empty label as
        // a free slot.
        for (int a = 0; a < answerLen; a++)
        {
            isOnClicked[a] = false;
            answerLabel[a].color = normalColor;
            answerLabel[a].text = string.Empty;
            answerSprite[a].spriteName = "btn_select";
            answerCollider[a].enabled = false;
            answerSprite[a].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Answer 0 goes to a random slot, and that slot becomes correctIndex. Each later answer draws
    /// random slots until it finds one with an empty label, stepping a back to retry. With 3
    /// answers, if answer 0 lands in slot 2 and answer 1 also draws slot 2, a is decremented and
    /// answer 1 draws again.
    /// </summary>
    private void SwapExample()
    {
        int randomIndex;
        for (int a = 0; a < dataLoader.questionList[index + qNum].answerLen; a++)
        {
            if (a == 0)
            {
                randomIndex = Random.Range(0, dataLoader.questionList[index + qNum].answerLen);
                correctIndex = randomIndex;
                answerLabel[randomIndex].text = dataLoader.questionList[index + qNum].answer[0];
            }
            else
            {
                randomIndex = Random.Range(0, dataLoader.questionList[index + qNum].answerLen);
                if (answerLabel[randomIndex].text == string.Empty)
                {
                    answerLabel[randomIndex].text = dataLoader.questionList[index + qNum].answer[a];
                }
                else
                    a--;
            }

            answerSprite[a].gameObject.SetActive(true);
            answerCollider[a].enabled = true;
        }

        isTimer = true;
    }

    public void QuestionSetting()
    {
        // answerLen becomes the largest answer count among the current language's questions, so
        // one set of buttons fits every question. Counts of 3, 4 and 2 give 4.
        for (int a = 0; a < QuestionLenth; a++)
        {
            if (a == 0)
                answerLen = dataLoader.questionList[index + a].answerLen;
            else if (answerLen < dataLoader.questionList[index + a].answerLen)
                answerLen = dataLoader.questionList[index + a].answerLen;
        }

        answerLabel = new UILabel[answerLen];
        answerSprite = new UISprite[answerLen];
        answerCollider = new BoxCollider[answerLen];
        isOnClicked = new bool[answerLen];



        /* 문제 입력 */
        QuestionLabel.text = QuizDataLoader.instance.questionList[index + qNum].question;

        /* 보기 위치 값 계산 */
        exampleStartX = -QuestionLabel.transform.parent.GetComponent<UISprite>().width / 2;
        // The answer column starts half the question frame's width to the left. Its top is at the
        // frame's y position minus the frame's height minus 7.
        exampleStartY
            = QuestionLabel.transform.parent.localPosition.y
            - QuestionLabel.transform.parent.GetComponent<UISprite>().height - 7;

        /* 보기 */
        for (int a = 0; a < answerLen; a++)
        {
            GameObject temp = Instantiate(Item);
            temp.transform.parent = Table.transform;
            temp.transform.localScale = Vector3.one;
            temp.transform.localPosition = Vector3.zero;
            // Each button sits its own height plus 9 units below the one before it. With 40-unit
            // buttons, item 2 is 98 units below item 0.
            temp.transform.localPosition = new Vector3(exampleStartX, exampleStartY - (temp.GetComponent<UISprite>().height + 9) * (a), 0);
            temp.SetActive(true);
            temp.name = "Item" + a;
            answerSprite[a] = temp.GetComponent<UISprite>();
            answerLabel[a] = temp.GetComponentInChildren<UILabel>();
            answerCollider[a] = temp.GetComponent<BoxCollider>();
            // This moves the collider centre half the sprite's width to the right and half its
            // height down from the item's origin.
            answerCollider[a].center = new Vector3(answerSprite[a].width / 2, -answerSprite[a].height / 2, 0);
            answerCollider[a].enabled = false;
            // Buttons are created hidden and without active colliders; SwapExample turns on the
            // ones the current question uses.
            answerSprite[a].gameObject.SetActive(false);
        }

        /* 번호 입력 */
        numberLabel.text = (qNum + 1) + "/" + QuestionLenth;

        /* 초기화 및 시작 */
        ResetExample();
        SwapExample();
    }

    private void Pause()
    {
        isActiveQuizBoard = false;
        isTimer = false;
    }

    private void Resume()
    {
        isActiveQuizBoard = true;
        isTimer = true;
    }

    private void ShowCorrectImage()
    {
        CorrectImage.SetActive(true);
    }

    private void ShowWrongImage()
    {
        WrongImage.SetActive(true);
    }

    private void HideImage()
    {
        CorrectImage.SetActive(false);
        WrongImage.SetActive(false);
    }

    public void ShowResultPanel()
    {
        PopupPanel.alpha = 0;
        // The result board gets depth 1 before ResultManager opens it and DescriptionManager fills
        // in the details.
        ResultManager.instance.ResultBoard.depth = 1;
        ResultManager.instance.OnOpenBoard();
        DescriptionManager.instance.Setting();
    }
}

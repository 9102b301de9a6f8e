using UnityEngine;

/// <summary>
/// Shows the quiz results, one mark per question, and the board opened when the quiz cannot
/// connect.
/// </summary>
public class ResultManager : MonoBehaviour
{
    public UIPanel ResultBoard;
    public UIPanel KimWordBoard;
    public UISprite[] results;

    static ResultManager _instance;
    public static ResultManager instance
    {
        get { return _instance; }
        set { _instance = value; }
    }

    void Awake()
    {
        _instance = this;
    }

    public void OnOpenBoard()
    {
        bool[] isCorrect = QuizManager.instance.isCorrect;
        for (int i = 0; i < results.Length; i++)
        {
            // Questions past the quiz's length keep no mark.
            results[i].gameObject.SetActive(i < isCorrect.Length);
            if (i < isCorrect.Length)
                results[i].spriteName = isCorrect[i] ? "icon_correct" : "icon_wrong";
        }
        ResultBoard.alpha = 1;
    }

    public void OnOpenKimWordBard()
    {
        KimWordBoard.alpha = 1;
    }
}

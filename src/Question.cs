/// <summary>
/// One quiz question in one language; answer[0] is the right answer and answerLen says how many of
/// the answers are shown.
/// </summary>
public class Question
{
    public string question;
    public string description;
    public string[] answer;
    public int answerLen;
    public int scene;
}

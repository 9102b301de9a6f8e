/*
 * Shows a question's text and description on a panel that fades in and out through alpha, and
 * loads the scene linked to that question. Setting must run before the board opens, since it
 * caches the loader and the offset of the current language's block in questionList.
 */
using UnityEngine;
using System.Collections;

public class DescriptionManager : MonoBehaviour
{
    public UILabel questionLabel;
    public UILabel descripitonLabel;
	public GameObject dragPanel;
	public UISprite descriptionSprite;
	public UIPanel panel;
	
	public GameObject scrollbar;

    private int questNum;

    private int index;

    private int QuestionLenth;

    private QuizDataLoader dataLoader;

    private static DescriptionManager _instance;

    public bool isDescriptionActive;
	
	public UILabel label;
    
    public static DescriptionManager instance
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

    private void Awake()
    {
        _instance = this;
    }

    public void Setting()
    {
        dataLoader = QuizDataLoader.instance;
        QuestionLenth = dataLoader.QuestionLength;
        // questionList holds each language's questions one block after another; with 10 questions
        // and language order 1, index is 10, so question 4 reads entry 14.
        index = dataLoader.ReturnLauguageOrder() * QuestionLenth;
    }

    public void OnOpenDescriptionBoard(int i)
    {
        isDescriptionActive = true;
		scrollbar.GetComponent<UIScrollBar> ().value = 0;
		
        questNum = i;

        questionLabel.text = QuizDataLoader.instance.questionList[index + questNum].question;

        descripitonLabel.text = QuizDataLoader.instance.questionList[index + questNum].description;
		
		// Scrolling is shown only when the description plus a 40-unit margin is taller than the
		// background sprite.
		if (descripitonLabel.height + 40 <= descriptionSprite.height)
		{
			dragPanel.SetActive(false);
			scrollbar.SetActive(false);
		}
		else
		{
			dragPanel.SetActive(true);
			scrollbar.SetActive(true);
		}
		
		descripitonLabel.GetComponent<UIAnchor>().enabled = false;
		
		panel.alpha = 1;
		
		label.text = "To " + dataLoader.questionList[questNum].scene;
    }

    public void OnMoveScene()
    {
		StartCoroutine(MoveScene());
    }
	
	private IEnumerator MoveScene()
	{
		yield return new WaitForEndOfFrame();
        // The target is the question's scene number plus one, used as a build index.
        AsyncOperation async = Application.LoadLevelAsync(dataLoader.questionList[questNum].scene + 1);
        yield return async;
	}

    public void OnCloseDescriptionBoard()
    {
        isDescriptionActive = false;
		panel.alpha = 0;
    }
}

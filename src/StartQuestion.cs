/*
 * Handles the main quiz entry and either hides the quiz popup at once or first tries to connect
 * and opens the quiz board. QuizManager sets done when the board opens and Close clears it, so
 * repeat calls are ignored until then.
 */
using UnityEngine;

public class StartQuestion : MonoBehaviour
{
    public bool done;

    public void StartQuestionInMain()
    {
        if (done)
            return;

        if (QuizDataLoader.instance.isConnectError)
            StartScene();
        else
        {
            if (PlayerPrefs.GetInt("quiz") == 0)
            {
                if (PlayerPrefs.GetInt("SetStartQuiz") == 0)
                {

                    if (GlobalMethod.instance.InternetStatus())
                        StartScene();
                    else
                    {
                        // With isActiveStartScene set, QuizManager.Update hides the popup through
                        // StartScene after 5 seconds.
                        QuizManager.instance.isActiveStartScene = true;

                        QuizDataLoader.instance.TryConnect();
                        QuizManager.instance.OnOpenQuizBoard();
                    }

                }
                else
                    StartScene();
            }
            else
                StartScene();
        }
    }

    public void Close()
    {
        done = false;
    }

    public void StartScene()
    {
        QuizManager.instance.PopupPanel.alpha = 0;
    }
}

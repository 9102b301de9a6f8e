using System.Collections;
using UnityEngine;

/// <summary>
/// The scene 1 story's state machine: each step shows and types its label and calls the scene's
/// step method scene_n_NN(stateIndex) by name on GameManager's function container. A step keeps
/// the machine locked until its label is typed and the container's ShowTouchIcon unlocks it.
/// </summary>
public class visualNovelUI : MonoBehaviour
{
    // labels[i] is step i+1's text, each with a TypewriterEffect.
    public UILabel[] labels;
    public GameObject touchPanel;

    int stateIndex = 1;
    bool isLock = true;

    void Awake()
    {
        for (int i = 0; i < labels.Length; i++)
        {
            labels[i].GetComponent<TypewriterEffect>().onFinished.Add(new EventDelegate(this, "LabelTyped"));
        }
    }

    void Start()
    {
        CallStep();
    }

    public IEnumerator firstLabelType()
    {
        TypeLabel(0);
        yield return 0;
    }

    public void visualNovelStateMachine()
    {
        if (isLock)
            return;

        isLock = true;
        stateIndex++;
        if (stateIndex - 1 < labels.Length)
            TypeLabel(stateIndex - 1);
        CallStep();
    }

    public void UnLock()
    {
        isLock = false;
    }

    void CallStep()
    {
        string step = "scene_" + GlobalMethod.instance.ReturnSceneNumber() + "_" + stateIndex.ToString("00");
        GameManager.instance.functionContainer.SendMessage(step, stateIndex, SendMessageOptions.DontRequireReceiver);
    }

    // Only the current step's label is shown while it types.
    void TypeLabel(int index)
    {
        for (int i = 0; i < labels.Length; i++)
            labels[i].gameObject.SetActive(i == index);

        TypewriterEffect typewriter = labels[index].GetComponent<TypewriterEffect>();
        typewriter.ResetToBeginning();
        typewriter.enabled = true;
    }

    void LabelTyped()
    {
        // The older container shows no touch icon, so its steps unlock once their label is typed.
        if (GameManager.instance.functionContainer.GetComponent<functionContainer>() != null)
            UnLock();
        else
            GameManager.instance.functionContainer.SendMessage("ShowTouchIcon", stateIndex, SendMessageOptions.DontRequireReceiver);
    }
}

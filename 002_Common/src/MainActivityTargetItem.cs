/*
 * Fills one daily task row. The title comes from string 17331 plus the index, the progress text
 * puts the completed and required counts into template 17350, and the points text shows the task's
 * base points. A finished task shows CompleteIcon and hides the go button; an unfinished task
 * shows the button.
 */
using UnityEngine;
using UnityEngine.UI;
using Engine.Resource;

public class MainActivityTargetItem : MonoBehaviour
{
    public Text Title;
    public Text ActivityStatus;
    public Text ActivityNum;
    public GameObject CompleteIcon;
    public MainActivityButtonGo ButtonGo;

    public void SetData(int index, int complete)
    {
        string complateString = Common.Settings.SBSettings.String[17350].Msg;
        int total = Common.Settings.SBSettings.Reward.ActivityFinishTimes(index);
        string task = string.Format(complateString, complete.ToString(), total.ToString());
        CompleteIcon.SetActive(false);
        ButtonGo.SetData(index, false);

        // Completions at or above the required count count as done, for example 3 of 3 or 4 of 3.
        bool done = complete >= total;
        if(done)
        {
            CompleteIcon.SetActive(true);
        }
        else
        {
            ButtonGo.SetData(index, true);
        }

        Title.text = Common.Settings.SBSettings.String[17331 + index].Msg;
        // For a finished task, the progress text is wrapped in template 17355.
        ActivityStatus.text = done?
            Common.Settings.SBSettings.String[17355].Msg.ExCombineString(task)
            : task;

        ActivityNum.text = Common.Settings.SBSettings.String[17354].Msg.ExCombineString(Common.Settings.SBSettings.Reward.ActivityBasePoint(index).ToString());
    }
}

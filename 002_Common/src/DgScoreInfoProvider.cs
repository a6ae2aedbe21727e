/*
 * Keeps a Text in step with the player's DgScore. It draws once on Start, then redraws on each
 * DG_SCORE user event until the object is destroyed.
 */
using UnityEngine;
using Common.Data;
using UnityEngine.UI;

public class DgScoreInfoProvider : MonoBehaviour
{
    /// <summary>
    /// 持有集賢令
    /// </summary>
    [HeavyDutyInspector.Comment("持有集賢令", HeavyDutyInspector.CommentType.Info)]
    public Text DgScoreValue;
    
    void Start()
    {
        UpdateDgScore();
        Datas.UserData.UserEvent.AddCallback(UpdateUserData.Event.UpdateUserDataType.DG_SCORE, UpdateDgScore);
    }

    void OnDestroy()
    {
        // Removes the same method registered in Start, so a destroyed component is not called
        // back.
        Datas.UserData.UserEvent.RemoveCallback(UpdateUserData.Event.UpdateUserDataType.DG_SCORE, UpdateDgScore);
    }

    private void UpdateDgScore(object[] obj = null)
    {
        if (DgScoreValue != null)
        {
            DgScoreValue.text = Datas.UserData.DgScore.ToString();
        }
    }
}

/*
 * Displays one level card in a list. Initial stores the level ID and fills the name, soul count
 * and state icon from the settings tables and WarData. Tapping the card sends the level ID upwards
 * as a selection message.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Common.Settings;
using static Common.Data.Datas;
using HeavyDutyInspector;

/// <summary>
/// Purpose: 關卡小卡控制元件
/// </summary>
public class WarMapListObj : MonoBehaviour
{
    [Comment("戰役名", CommentType.Info)]
    public Text UIName;

    [Comment("狀態(0還未收復 1全制霸 2上鎖)", CommentType.Info)]
    public Image UIState;
    /// <summary>
    /// Indexed by the integer value of WarMapState, so the sprite order must match the enum.
    /// </summary>
    public Sprite[] UIStateSource;

    [Comment("球魂", CommentType.Info)]
    public Image UISoul;

    [Comment("球魂數", CommentType.Info)]
    public Text UISoulNum;

    [Comment("叛亂時間", CommentType.Info)]
    public Text RebellionTime;

    public int LevelId { get; private set; }

    public void Initial(int levelId)
    {
        LevelId = levelId;
        SetInfo();
    }

    public virtual void SetInfo()
    {
        // The name shows the level ID, a space, then the localized stage name.
        UIName.text = String.Format("{0} {1}", LevelId, SBSettings.String[SBSettings.Stage[LevelId].NameId].Msg);

        UISoulNum.text = WarData.GetLevelData(LevelId).SoulNum.ToString();

        SetState(WarData.GetLevelData(LevelId).State);
    }

    private void SetState(WarMapState state)
    {
        // Without a state image the card simply shows no state.
        if (UIState == null)
        {
            return;
        }

        UIState.sprite = UIStateSource[(int)state];
    }



    void OnDestroy()
    {
    }

    public void OnSendSelect()
    {
        // DontRequireReceiver keeps this silent when no parent handles the message.
        SendMessageUpwards("OnSendSelectMessage", new object[] { LevelId }, SendMessageOptions.DontRequireReceiver);
    }
}

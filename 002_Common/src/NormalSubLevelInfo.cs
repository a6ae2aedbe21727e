/*
 * Shows one icon and one condition line for each soul entry in a sub-level.
 */
using static Common.Data.Datas;
using UnityEngine;
using UnityEngine.UI;
using Common.Settings;
using Common.Players;
using HeavyDutyInspector;
using Engine.Datas;
using Engine.Utility;

    public class NormalSubLevelInfo : BaseObj<WarSubLevelStruct>
{
    [Comment("球魂(0沒有, 1有)", CommentType.Info)]
    public Image[] UISoul;
    public Sprite[] SoulSource;
    [Comment("球魂獲得條件", CommentType.Info)]
    public Text[] UISoulCondition;

    /// <summary>
    /// Each SoulInfo entry's IntValue of 0 or 1 picks the sprite, and 0 also colours the text
    /// salmon. Conditions are looked up 1-based, so entry 0 reads SoulCondition(1). A null SoulInfo
    /// leaves every widget unchanged.
    /// </summary>
    protected override void InitialCardInfo()
    {
        Json soulInfo = _info.SoulInfo;
        if (soulInfo == null)
        {
            return;
        }
        for (int i = 0; i < soulInfo.Count; i++)
        {
            SetImageSprite(UISoul[i], SoulSource[soulInfo[i].IntValue]);
            UISoulCondition[i].text = SBSettings.StagePart[_info.ID].SoulCondition(i + 1);
            UISoulCondition[i].color = (soulInfo[i].IntValue == 0) ? ColorEx.GetColorFromRGB(240,126,120) : Color.white;
        }
    }
}

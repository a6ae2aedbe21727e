/*
 * A countable item icon that also shows the resource name from settings.
 */
using UnityEngine;
using Common.Players.Enums;
using UnityEngine.UI;
using Common.EnhanceItem;

public class GoldGloveChipBigCard : CountableItemIcon
{
    /// <summary>
    /// 道具名稱
    /// </summary>
    [HeavyDutyInspector.Comment("道具名稱", HeavyDutyInspector.CommentType.Info)]
    public Text UIName;

    #region override methods

    protected override void InitialCardInfo()
    {
        base.InitialCardInfo();

        // ResourceName is looked up in SBSettings.Basic by resource type.
        SetTextContent(UIName, _info.ResourceName);
    }

    #endregion
}

/*
 * A countable item icon that adds the resource name from settings to the image and count.
 */
using UnityEngine;
using UnityEngine.UI;

public class UniversalChipBigCard : CountableItemIcon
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

        SetTextContent(UIName, _info.ResourceName);
    }

    #endregion
}

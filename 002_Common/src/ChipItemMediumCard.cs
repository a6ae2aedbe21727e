using UnityEngine.UI;

/// <summary>
/// Medium card for a chip: the chip icon (image, star and count) with the card's name and the
/// chip name.
/// </summary>
public class ChipItemMediumCard : ChipItemIcon
{
    /// <summary>
    /// 卡片名稱
    /// </summary>
    [HeavyDutyInspector.Comment("卡片名稱", HeavyDutyInspector.CommentType.Info)]
    public Text UIName;
    /// <summary>
    /// 碎片名稱
    /// </summary>
    [HeavyDutyInspector.Comment("碎片名稱", HeavyDutyInspector.CommentType.Info)]
    public Text UIChipName;

    #region override methods

    protected override void InitialCardInfo()
    {
        base.InitialCardInfo();

        SetTextContent(UIName, _info.Name);
        SetTextContent(UIChipName, _info.ChipName);
    }

    #endregion
}

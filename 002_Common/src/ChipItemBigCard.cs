/*
 * Big-card view of a chip. On top of the medium card view it adds the card name, a "chip name x
 * count" line and a position for the inherited chip name label.
 */
using UnityEngine;
using UnityEngine.UI;
using Common.Players;
using Common.Players.Enums;

public class ChipItemBigCard : ChipItemMediumCard
{
    /// <summary>
    /// 碎片詳細名稱
    /// </summary>
    [HeavyDutyInspector.Comment("碎片詳細名稱", HeavyDutyInspector.CommentType.Info)]
    public Text UIDetailName;

    #region override methods

    protected override void InitialCardInfo()
    {
        base.InitialCardInfo();

        SetTextContent(UIName, _info.Name);
        SetTextContent(UIDetailName, string.Format("{0} x {1}", _info.ChipName, _info.Count));
        // The inherited UIChipName label sits at x 0 for DUCK players and at x 20 for every other
        // type, both at y 74.
        if (_info.Type == PlayerType.DUCK)
        {
            UIChipName.transform.localPosition = new Vector3(0, 74, 0);
        }
        else
        {
            UIChipName.transform.localPosition = new Vector3(20, 74, 0);
        }
    }

    #endregion
}

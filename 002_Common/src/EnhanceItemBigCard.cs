/*
 * Big-card view of an enhance item that adds a name line to the icon view.
 */
using UnityEngine;
using Common.Players.Enums;
using UnityEngine.UI;
using Common.EnhanceItem;

public class EnhanceItemBigCard : EnhanceItemIcon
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

        CoroutineEx.StartCoroutine(RequestTexture(UIImage, string.Format("images/items/item_{0}_{1}", (int)_info.ResourceType,_info.Id)));

        SetTextContent(UINumber, string.Format("X {0}", _info.Number));
        SetTextContent(UIName, _info.Name);
        // The name line shown is the item name, three spaces, then GetMeteStr and "+Mete", the
        // same text EnhanceItemIcon.ShowTip uses. It replaces the plain name written just above.
        SetTextContent(UIName, string.Format("{0}   {1}+{2}", _info.Name,_info.GetMeteStr, _info.Mete));
    }

    protected override void ClearCardInfo()
    {
    }
    #endregion
}

/*
 * Icon for any countable resource; it picks the image by the integer value of the resource type
 * and shows the count.
 */
using UnityEngine;
using Common.Players.Enums;
using UnityEngine.UI;

public class CountableItemIcon : BaseObj<CountableResourceItem>
{
    /// <summary>
    /// 道具圖示
    /// </summary>
    [HeavyDutyInspector.Comment("道具圖示", HeavyDutyInspector.CommentType.Info)]
    public RawImage UIImage;
    /// <summary>
    /// 道具數量
    /// </summary>
    [HeavyDutyInspector.Comment("道具數量", HeavyDutyInspector.CommentType.Info)]
    public Text UINumber;

    #region override methods

    protected override void InitialCardInfo()
    {
        // A type whose integer value is 5 loads images/items/item_5, the same path
        // CountableResourceItem.ResourceIcon uses.
        CoroutineEx.StartCoroutine(RequestTexture(UIImage, string.Format("images/items/item_{0}", (int)_info.ResourceType)));

        SetTextContent(UINumber, string.Format("X {0}", _info.Count));
    }

    protected override void ClearCardInfo()
    {
    }

    #endregion
}

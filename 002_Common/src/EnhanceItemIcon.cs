/*
 * Icon for an enhance item. The image is chosen by resource type and item id, the count comes from
 * Number, and a tip shows the name and its value.
 */
using UnityEngine;
using Common.Players.Enums;
using UnityEngine.UI;
using Common.EnhanceItem;

public class EnhanceItemIcon : BaseObj<EnhanceItemDB>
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
        // The path holds both numbers, so resource type value 3 with item id 12 loads
        // images/items/item_3_12.
        CoroutineEx.StartCoroutine(RequestTexture(UIImage, string.Format("images/items/item_{0}_{1}", (int)_info.ResourceType, _info.Id)));

        SetTextContent(UINumber, string.Format("X {0}", _info.Number));
    }

    protected override void ClearCardInfo()
    {
    }

    /// <summary>
    /// The tip appears 80 units above the icon. HideTip below is empty.
    /// </summary>
    public void ShowTip()
    {
        // 顯示Tip
        TipManager.ShowTip(Tip.TipID.ItemTip, 
            string.Format("{0}   {1}+{2}", _info.Name, _info.GetMeteStr, _info.Mete), 
            new Vector3(transform.position.x, transform.position.y + 80f, 0), 
            null
            );
    }

    public void HideTip()
    {

    }
    #endregion
}

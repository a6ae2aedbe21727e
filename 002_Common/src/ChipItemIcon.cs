/*
 * Draws a chip entry as an icon. Its medium-size image is fetched asynchronously, a star sprite is
 * picked from the star count and the count is shown as "X n". ShowTip shows the chip name in an
 * item tip 80 units above the icon.
 */
using UnityEngine;
using Common.Chip;
using UnityEngine.UI;
using Common.Players;
using Common.Players.Enums;

public class ChipItemIcon : BaseObj<ChipDB>
{
    /// <summary>
    /// 碎片圖示
    /// </summary>
    [HeavyDutyInspector.Comment("碎片圖示", HeavyDutyInspector.CommentType.Info)]
    public RawImage UIImage;
    /// <summary>
    /// 碎片數量
    /// </summary>
    [HeavyDutyInspector.Comment("碎片數量", HeavyDutyInspector.CommentType.Info)]
    public Text UINumber;
    /// <summary>
    /// 卡片星星 (0:一星,1:二星,2:三星,3:四星......)
    /// </summary>
    [HeavyDutyInspector.Comment("卡片星星 (0:一星,1:二星,2:三星,3:四星......)", HeavyDutyInspector.CommentType.Info)]
    public Image UIStar;
    public Sprite[] UIStarSource;

    #region override methods

    protected override void InitialCardInfo()
    {
        CoroutineEx.StartCoroutine(RequestTexture(UIImage, _info.Url(PlayerImageSize.MID)));

        SetStar(_info.Star);
        SetTextContent(UINumber, string.Format("X {0}", _info.Count));
    }

    public void SetStar(int num)
    {
        if (UIStar == null) { return; }
        // Star counts start at 1 while sprite indexes start at 0, so 3 stars uses UIStarSource[2].
        // A count of 0, a negative count or a count past the array end falls back to the first
        // sprite.
        int index = num - 1;
        if (index < 0 || index >= UIStarSource.Length) { index = 0; }
        SetImageSprite(UIStar, UIStarSource[index]);
    }

    /// <summary>
    /// Nothing is reset here, so the old image, star and count stay until the next InitialCardInfo
    /// overwrites them.
    /// </summary>
    protected override void ClearCardInfo()
    {
    }

    public void ShowTip()
    {
        // 顯示Tip
        TipManager.ShowTip(Tip.TipID.ItemTip, 
            _info.ChipName, 
            new Vector3(transform.position.x, transform.position.y + 80f, 0), 
            null
            );
    }

    public void HideTip()
    {

    }
    #endregion
}

/*
 * Shows a card set's icon: given a CardSetItem, it looks up the set's IconPath in CardForm and
 * loads it asynchronously into UIImage, or logs a warning when no path is set.
 */
using UnityEngine;
using Common.Chip;
using UnityEngine.UI;
using Common.Players;
using Common.Players.Enums;
using Common.Settings;

public class CardSetItemIcon : BaseObj<CardSetItem>
{
    /// <summary>
    /// 道具圖示
    /// </summary>
    [HeavyDutyInspector.Comment("道具圖示", HeavyDutyInspector.CommentType.Info)]
    public RawImage UIImage;

    #region override methods

    protected override void InitialCardInfo()
    {
        // Uses the same lookup and path rule as CardSetItem.ResourceIcon, but fetches the texture
        // in a coroutine instead of loading it at once. With no path the image is left unchanged.
        string iconPath = SBSettings.CardForm[_info.CardsetId].IconPath;
        if(iconPath!=null && iconPath.Length>0)
        {
            CoroutineEx.StartCoroutine(RequestTexture(UIImage, "images/" + StringExtension.ExRemoveExtension(iconPath)));
        }
        else
        {
            DebugEx.LogWarning("找不到對應卡片集的icon");
        }
    }

    #endregion
}

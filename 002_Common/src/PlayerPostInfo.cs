/*
 * Shows a text tip about the positions a card can fill. SetPostTip hides the object when show is
 * false or when GetReplacePostOrderByType returns -1. Otherwise fielders get a batting-order line
 * plus a position string, and other cards get one of three strings chosen by the replace order.
 */
using static Common.Data.Datas;
using Common.Players;
using Common.Players.Enums;
using Common.Settings;
using Engine;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 顯示球員能顯示的守位
/// </summary>
public partial class PlayerPostInfo : MonoBehaviour
{
    /// <summary>
    /// 守位文字
    /// </summary>
    [HeavyDutyInspector.Comment("上一頁", HeavyDutyInspector.CommentType.Info)]
    public Text TxtPost;

    /// <summary>
    /// 設定此卡片的能代替的守位顯示
    /// </summary>
    /// <param name="player">卡片</param>
    /// <param name="show">是否顯示</param>
    /// <example>
    /// player.SetPostTip(null, false); 關閉tip
    /// </example>
    public void SetPostTip(PlayerBase player, bool show)
    {
        // This returns before player is read, so a null player is accepted when show is false.
        if (!show)
        {
            gameObject.SetActive(false);
            return;
        }
        int replacePostOrder = GetReplacePostOrderByType(player);
        gameObject.SetActive(replacePostOrder == -1 ? false : true);
        if (replacePostOrder == -1)
            return;
        if (player.Type == PlayerType.FIELDER)
            SetFielder(GetHitterOrderByType(player), replacePostOrder);
        else
            SetPitcher(replacePostOrder);
    }

    /// <summary>
    /// 設定野手
    /// </summary>
    void SetFielder(int hitter, int replacePostOrder)
    {
        // The hitter order is zero-based and shown one-based. The position string id is 42056 plus
        // the order, so order 3 uses 42059.
        string text = string.Format(SBSettings.String[400].Msg, hitter + 1);
        text += SBSettings.String[42056 + replacePostOrder].Msg;
        TxtPost.text = text;
    }

    /// <summary>
    /// 設定投手
    /// </summary>
    void SetPitcher(int replacePostOrder)
    {
        string str = string.Empty;
        // Orders 0–3, 4–6 and 7–8 map to strings 42065, 42066 and 42067. Any other order leaves
        // the text empty.
        switch (replacePostOrder)
        {
            case 0:
            case 1:
            case 2:
            case 3:
                str = SBSettings.String[42065].Msg;
                break;
            case 4:
            case 5:
            case 6:
                str = SBSettings.String[42066].Msg;
                break;
            case 7:
            case 8:
                str = SBSettings.String[42067].Msg;
                break;
        }
        TxtPost.text = str;
    }
}

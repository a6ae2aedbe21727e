/*
 * A card that shows a character's name and image and animates its collected state. Each SetData
 * call builds a PlayerBase from cardId for the name and image, clears all four animator triggers
 * and sets exactly one. It sets "uncollect" when the card is not collected, "collect" when it is
 * collected but the stored state was not, and "normal" otherwise. A long press forwards CardID to
 * parent objects.
 */
using Common.Players;
using Common.Players.Enums;
using Common.Settings.Tables;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 15 關場景的 賢者卡片
/// </summary>
[RequireComponent(typeof(Animator))]
public class DoorSectionCard : MonoBehaviour
{
    [HeavyDutyInspector.Comment("賢者圖片", HeavyDutyInspector.CommentType.Info)]
    public RawImage PlayerImage;
    [HeavyDutyInspector.Comment("賢者名稱", HeavyDutyInspector.CommentType.Info)]
    public Text PlayerName;

    int _cardId = 0;
    bool _hasCollect = false; //用來判斷是否收集改變
    public int CardID {
        get { return _cardId; }
    }

    /// <summary>
    /// 設定卡片資料
    /// </summary>
    /// <param name="cardId">卡片代號</param>
    /// <param name="hasCollect">是否已收集</param>
    public void SetData(int cardId, bool hasCollect)
    {
        
        // A new card id forces the stored state to true, so a card that is freshly assigned and
        // already collected plays "normal", not "collect".
        if (_cardId != cardId)
        {
            _cardId = cardId;
            _hasCollect = true;
        }

        var playerObj = new PlayerBase(cardId);
        PlayerName.text = playerObj.Name;
        playerObj.AddPlayerImage(PlayerImageSize.MID, PlayerImage);

        var animator = GetComponent<Animator>();
        // Pending triggers are cleared so that only the one set below fires.
        animator.ResetTrigger("normal");
        animator.ResetTrigger("unopen");
        animator.ResetTrigger("uncollect");
        animator.ResetTrigger("collect");



        if (!hasCollect)
        {
            animator.SetTrigger("uncollect");
        }
        else if (!_hasCollect)
        {
            animator.SetTrigger("collect");
        }
        else
        {
            animator.SetTrigger("normal");
        }
        // Kept for the next call's comparison; for example a false value here followed by
        // SetData(sameId, true) plays "collect".
        _hasCollect = hasCollect;
    }

    public void OnSendLongPress()
    {
        // The id travels boxed in an object array; DontRequireReceiver avoids an error when no
        // parent handles the message.
        SendMessageUpwards("OnSendLongPressCardMessage", new object[] { CardID }, SendMessageOptions.DontRequireReceiver);
    }
}

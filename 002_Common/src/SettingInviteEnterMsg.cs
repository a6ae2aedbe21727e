/*
 * Popup that shows a reward card and an invite code field. Initial stores the card id; OnOpen
 * builds the card display once and refreshes it with that id; sending forwards the typed code up
 * the object hierarchy and then closes the popup.
 */
using static Common.Data.Datas;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

public class SettingInviteEnterMsg : MonoBehaviour {

    [Comment("我的邀請碼")]
    public InputField UIInputInvite;
    [Comment("來源獎勵卡片")]
    public GameObject CardSource;

    private SmallCard _smallCard;
    private int _cardId;

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="cardId"></param>
	public void Initial(int cardId)
    {
        _cardId = cardId;
    }

    /// <summary>
    /// 開啟 Card的資訊
    /// </summary>
    public void OnOpen()
    {
        gameObject.SetActive(true);
        GameObject content = transform.ExBindGameObject("Content");

        // The card child is created on the first open only and reused afterwards, so reopening
        // does not stack copies; its position is fixed inside Content.
        if(_smallCard == null)
        {
            _smallCard = content.ExAddChild(CardSource).GetComponent<SmallCard>();
            _smallCard.transform.localPosition = new Vector3(-182, -55, 0);
        }
        _smallCard.ResetCard(new Common.Players.PlayerBase(_cardId));
        UIInputInvite.text = string.Empty;

        content.animation.Play("Bounce");
    }

    /// <summary>
    /// 關閉 Card的資訊
    /// </summary>
    public void OnClose()
    {
        gameObject.SetActive(false);
    }

    public void OnSendGetEnterInviteReward()
    {
        // DontRequireReceiver lets the call go through even when no parent handles the message,
        // and the popup closes either way.
        SendMessageUpwards("OnSendGetEnterInviteRewardMessage", new object[] { UIInputInvite.text }, SendMessageOptions.DontRequireReceiver);

        OnClose();
    }

}

/*
 * Shows one drawn card from a mall pack, with close and buy-again buttons. ShowStage starts the
 * base flow without waiting for it. It then reads the pack from param[2], enables buy-again only
 * when the user's currency covers the pack price, and hides both buttons until ShowCard reveals
 * them. The static Show opens one panel per item and waits for each panel's coroutine before
 * opening the next.
 */
using System.Collections;
using Engine;
using Engine.Stage;
using Engine.Utility;
using UnityEngine;
using UnityEngine.UI;
using Common.Mall;
using static Common.Data.Datas;

public class DrawOneCardPanel : DrawCardPanel
{
    MallDB _pack;
    GameObject _uiClose;
    GameObject _uiBuyAgain;

    public override IEnumerator ShowStage(SID fromSid, object[] param)
    {
        // Not awaited. ShowCard touches _uiClose and _uiBuyAgain only after its 0.5 s delay, by
        // which time they are assigned below.
        CoroutineEx.StartCoroutine(base.ShowStage(fromSid, param));

        _pack = (MallDB)param[2];
        int own = UserData.GetOwnCurrency(_pack.Currency);
        // Compares against the single-pack price Money. For example, own 100 with price 100 still
        // enables the button.
        bool canBuyAgain = (own >= _pack.Money);

        _uiBuyAgain = transform.FindChild("Content/Button_buy").gameObject;
        _uiClose = transform.FindChild("Content/Button_Close").gameObject;
        _uiBuyAgain.GetComponent<ButtonEx2>().interactable = canBuyAgain;

        _uiClose.SetActive(false);
        _uiBuyAgain.SetActive(false);

        yield return 0;
    }

    protected override IEnumerator ShowCard()
    {
        _resourceItems[0].AddResourceBigCardObj(Cards[0]);
        
        Content.SetActive(true);
        if (_resourceItems[0].ResourceType == ResourceItemType.PLAYER_CARD)
        {
            Common.Players.PlayerBase player = (Common.Players.PlayerBase)_resourceItems[0];
            // Only player cards above 4 stars get the Rotation effect.
            if (player.Star > 4)
                animation.Play("Rotation");//播放特效
        }

        AudioManagerEx.Play(AudioID.BuyOne);//音效
        Content.animation.Play("Bounce");//彈跳動畫
        // The buttons stay hidden for half a second while the bounce plays.
        yield return new WaitForSeconds(0.5f);

        _uiClose.SetActive(true);
        _uiBuyAgain.SetActive(true);
    }

    protected override IEnumerator RemovePanel()
    {
        return StageManager.RemoveStage(SID.DrawOneCardPanel);
    }

    /// <summary>
    /// 顯示抽卡資訊視窗
    /// </summary>
    /// <param name="card">抽卡的資源(key=卡片類型, value=卡片碼)</param>
    /// <returns>協成回覆值</returns>
    public new static IEnumerator Show(IResourceItem card, MallDB pack)
    {
        return Show(new IResourceItem[] { card }, pack);
    }

    /// <summary>
    /// 顯示抽卡資訊視窗
    /// </summary>
    /// <param name="cards">抽卡的資源列表(value=KeyValuePair資源Key=卡片類型, 資源Value=卡片碼)</param>
    /// <returns>協成回覆值</returns>
    public new static IEnumerator Show(IResourceItem[] cards, MallDB pack)
    {
        // VIP_MONTH items get no panel. Every other item gets its own panel, shown one after
        // another.
        if (cards == null)
            yield break;

        for (int i = 0; i < cards.Length; i++)
        {
            if (cards[i].ResourceType == ResourceItemType.VIP_MONTH)
                continue;

            yield return CoroutineEx.StartCoroutine(
                StageManager.AddStage(SID.DrawOneCardPanel, new IResourceItem[] { cards[i] }, ResourceItemType.NONE, pack));
        }
    }

    /// <summary>
    /// 再買一包
    /// </summary>
    public void OnBuyAgain()
    {
        // Sets _cancel so the base flow removes this panel, then sends a purchase of the same
        // pack.
        OnCancel();
        CardPackController.OnSendBuyCardPackMessage(new object[] { _pack });
    }
}

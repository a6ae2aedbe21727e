/*
 * Shows a multi-card draw with a staged reveal. ShowCard places each item in the matching Cards
 * slot and sorts player cards above 2 stars into effectCards. It flips all normal cards together,
 * then flips each effect card one at a time, and finally shows the buy and close buttons. The
 * static Show passes pack.Currency as the resource type, and RemovePanel checks it against JADE4
 * to update a guide mission. Buy-again is enabled only when the currency covers the ten-pack
 * price.
 */
using System.Collections;
using System.Collections.Generic;
using Engine;
using Engine.Stage;
using Engine.Utility;
using UnityEngine;
using UnityEngine.UI;
using Common.Mall;
using Common.Players;
using static Common.Data.Datas;

public class DrawTenCardPanel : DrawCardPanel
{
    bool _canCancel;
    MallDB _pack;
    GameObject UIBuy;
    GameObject UIClose;

    public override IEnumerator ShowStage(SID fromSid, object[] param)
    {
        // Not awaited. The buttons are found and hidden here before ShowCard reaches the end of
        // its delays.
        CoroutineEx.StartCoroutine(base.ShowStage(fromSid, param));

        _pack = (MallDB)param[2];
        UIBuy = transform.FindChild("Content/Button_buy").gameObject;
        UIClose = transform.FindChild("Content/Button_Close").gameObject;
        
        UIBuy.SetActive(false);
        UIClose.SetActive(false);

        yield return 0;
    }

    protected override IEnumerator ShowCard()
    {
        IList<GameObject> normalCards = new List<GameObject>();
        IList<GameObject> effectCards = new List<GameObject>();
        for (int i = 0; i < _resourceItems.Length; i++)
        {
            // Items beyond Cards.Length get no slot and are not shown.
            if (i < Cards.Length)
            {
                GameObject obj = _resourceItems[i].AddResourceMediumCardObj(Cards[i]);

                //讓卡片會擋到背後卡背，這是一個無奈的作法
                obj.transform.ExSetOrderOverTheObj(Cards[i].transform.ExBindTransform("Image"), false);

                obj.name = "MediumCard";

                if (_resourceItems[i].ResourceType == ResourceItemType.PLAYER_CARD)
                {
                    Common.Players.PlayerBase player = (Common.Players.PlayerBase)_resourceItems[i];
                    // A 3-star player goes into effectCards and skips the group flip; 1- and
                    // 2-star players and non-player items flip in the first group.
                    if (player.Star > 2)
                    {
                        effectCards.Add(Cards[i]);
                        continue;
                    }
                }

                normalCards.Add(Cards[i]);
            }
        }

        Content.SetActive(true);
        // The flips start only after the whole Bounce animation has finished.
        yield return StartCoroutine(Content.animation.ExWaitForAnimation("Bounce"));

        //一般卡
        for (int i = 0; i < normalCards.Count; i++)
        {
            //有一個特效在底下的地方
            GameObject effectObj = normalCards[i].transform.FindChild("effect").gameObject;

            //讓他啟用播動畫，藏在底下的特效就會出來啦 ^w^
            effectObj.SetActive(true);
            Animator effect = effectObj.GetComponent<Animator>();
            effect.Play("Effect_card");

            normalCards[i].GetComponent<Animation>().Play("Card_Turn");//翻轉動畫
        }

        //音效
        AudioManagerEx.Play(AudioID.BuyOne);
        // One sound and a 0.8 s wait cover all normal cards together.
        yield return new WaitForSeconds(0.8f);

        //一般卡
        for (int i = 0; i < normalCards.Count; i++)
        {
            Transform effectTrans = normalCards[i].transform.FindChild("effect");

            //卡片上不一定有特效
            if (effectTrans != null)
                effectTrans.gameObject.SetActive(false);
        }

        //特效卡
        for (int i = 0; i < effectCards.Count; i++)
        {
            Transform effectTrans = effectCards[i].transform.FindChild("effect");

            //讓他啟用播動畫，藏在底下的特效就會出來啦 ^w^
            if (effectTrans != null)
            {
                effectTrans.gameObject.SetActive(true);
                Animator effect = effectTrans.gameObject.GetComponent<Animator>();
                effect.Play("Effect_card");

                effectCards[i].GetComponent<Animation>().Play("Card_Turn");//翻轉動畫

                //音效
                AudioManagerEx.Play(AudioID.BuyOne);
                // Each effect card adds its own 0.8 s. With 2 effect cards, the time after the
                // bounce is 0.8 + 1.6 + 0.1 = 2.5 s.
                yield return new WaitForSeconds(0.8f);

                effectTrans.gameObject.SetActive(false);
            }
        }
        yield return new WaitForSeconds(0.1f);

        _canCancel = true;
        UIBuy.SetActive(true);
        UIClose.SetActive(true);

        int own = UserData.GetOwnCurrency(_pack.Currency);
        // Uses MoneyTen, the ten-pack price, unlike the single-draw panel's Money.
        bool canBuyAgain = (own >= _pack.MoneyTen);
        UIBuy.GetComponent<ButtonEx2>().interactable = canBuyAgain;
    }

    protected override IEnumerator RemovePanel()
    {
        // _resourceTyp holds pack.Currency, passed by Show as param[1].
        if (_resourceTyp == ResourceItemType.JADE4)
            GuideMission.checkGuideMisstion(Guide.TutorialStep.MISSION_BUILD518, true);
        
        return StageManager.RemoveStage(SID.DrawTenCardPanel);
    }

    /// <summary>
    /// 顯示抽卡資訊視窗
    /// </summary>
    /// <param name="cards">抽卡的資源列表(value=KeyValuePair資源Key=卡片類型, 資源Value=卡片碼)</param>
    /// <returns>協成回覆值</returns>
    public new static IEnumerator Show(IResourceItem[] cards, MallDB pack)
    {
        // A null array returns null instead of a coroutine, and no stage is added.
        if (cards == null)
            return null;

        return StageManager.AddStage(SID.DrawTenCardPanel, cards, pack.Currency, pack);
    }

    /// <summary>
    /// 再買一包
    /// </summary>
    public void OnBuyAgain()
    {
        // Triggers removal through the base flow, then sends a new ten-pack purchase for the same
        // pack.
        OnCancel();
        CardPackController.OnSendBuyTenCardPackMessage(new object[] { _pack });
    }
}

/*
 * A dialog that previews and confirms the return of a player's enhancement points, paid for with
 * either money or gold. AwakeStage looks up GrantController and subscribes to its ITEM_BOUNCE
 * event. When that event fires, the dialog fills both buttons' costs and selects money. Switching
 * currency changes the highlight, the message and the multiplier, then recomputes the four
 * returned stat values from the controller's EaterPlayer. OnEnter passes the chosen currency to
 * GrantController.OnGrantBounce and then hides the dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using HeavyDutyInspector;
using Common.Settings;
using Engine.Stage;
using Engine.Resource;
using Grant.Event;

public class GrantBounce : BaseStage 
{
    /// <summary>
    /// Supplies the player values, the costs and the event source. Every handler here depends on
    /// it.
    /// </summary>
    GrantController _grantController;
    /// <summary>
    /// The currency chosen last. OnEnter sends it. It is reset to MONEY each time the dialog is
    /// triggered.
    /// </summary>
    ResourceItemType _currectType;
    
    [Comment("用銀幣(選取中)", CommentType.Info)]
    public GameObject UseMoney;
    [Comment("用元寶(選取中)", CommentType.Info)]
    public GameObject UseGold;
    [Comment("銀幣按鈕", CommentType.Info)]
    public SpendResourceButton MoneyBtn;
    [Comment("元寶按鈕", CommentType.Info)]
    public SpendResourceButton GoldBtn;
    [Comment("訊息內容", CommentType.Info)]
    public Text ContentText;
    [Comment("退還的技巧值", CommentType.Info)]
    public Text ContactText;
    [Comment("退還的力量值", CommentType.Info)]
    public Text PowerText;
    [Comment("退還的敏捷值", CommentType.Info)]
    public Text AgilityText;
    [Comment("退還的精神值", CommentType.Info)]
    public Text MentalText;

    #region BaseStage
    public override void AwakeStage()
    {
        base.AwakeStage();

        // If the controller is missing, the method returns before subscribing and before hiding
        // the object.
        _grantController = (GrantController)StageManager.GetStage(SID.GrantController);
        if (_grantController == null)
        {
            DebugEx.LogError("GrantBounce : GrantController is Not Find");
            return;
        }
        if (UseMoney == null)
        {
            DebugEx.LogError("GrantBounce : UseMoney is Not Find");
        }
        if (UseGold == null)
        {
            DebugEx.LogError("GrantBounce : UseGold is Not Find");
        }
        if (MoneyBtn == null)
        {
            DebugEx.LogError("GrantBounce : MoneyBtn is Not Find");
        }
        if (GoldBtn == null)
        {
            DebugEx.LogError("GrantBounce : GoldBtn is Not Find");
        }
        if (ContactText == null)
        {
            DebugEx.LogError("GrantBounce : ContactText is Not Find");
        }
        if (PowerText == null)
        {
            DebugEx.LogError("GrantBounce : PowerText is Not Find");
        }
        if (AgilityText == null)
        {
            DebugEx.LogError("GrantBounce : AgilityText is Not Find");
        }
        if (MentalText == null)
        {
            DebugEx.LogError("GrantBounce : MentalText is Not Find");
        }

        // Subscribes to the controller's event. EndStage removes this callback.
        _grantController.GrantEvent.AddCallback(GrantEventType.ITEM_BOUNCE, OnBouncePanel);
        gameObject.SetActive(false);
    }

    public override IEnumerator ShowStage(SID fromSid, object[] param)
    {
        gameObject.SetActive(true);
        yield break;
    }

    public override void EndStage()
    {
        base.EndStage();

        _grantController.GrantEvent.RemoveCallback(GrantEventType.ITEM_BOUNCE, OnBouncePanel);
    }


    public override IEnumerator HideStage()
    {
        gameObject.SetActive(false);
        yield break;
    }

    #endregion

    #region events

    public void OnBouncePanel(object[] param)
    {
        // Costs are set before the currency switch, so both buttons show current prices whichever
        // one is visible.
        SetBounceCostInfo();
        OnUseMoney();
    }

    public void OnUseMoney()
    {
        SwitchBounceType(ResourceItemType.MONEY);
    }

    public void OnUseGold()
    {
        SwitchBounceType(ResourceItemType.GOLD);
    }

    public void OnEnter()
    {
        // The controller is told first, then the dialog closes.
        _grantController.OnGrantBounce(_currectType);
        CoroutineEx.StartCoroutine(StageManager.HideStage(SID.GrantBounce));
    }

    public void OnCancel()
    {
        CoroutineEx.StartCoroutine(StageManager.HideStage(SID.GrantBounce));
    }
    #endregion

    #region private methods

    private void SwitchBounceType(ResourceItemType type)
    {
        _currectType = type;

        int contactValue = _grantController.EaterPlayer.EnhanceContact;
        int powerValue = _grantController.EaterPlayer.EnhancePower;
        int agilityValue = _grantController.EaterPlayer.EnhanceAgility;
        int mentalValue = _grantController.EaterPlayer.EnhanceMental;

        // Hides both options and both buttons, then re-enables only the pair for the chosen type.
        UseMoney.SetActive(false);
        UseGold.SetActive(false);
        MoneyBtn.gameObject.SetActive(false);
        GoldBtn.gameObject.SetActive(false);
        // Stays 0 for any type other than GOLD or MONEY, which makes every returned value +0.
        float recycleMulti = 0f;
        switch (type)
        {
            case ResourceItemType.GOLD:
                ContentText.text = SBSettings.String[16125].Msg;
                UseGold.SetActive(true);
                GoldBtn.gameObject.SetActive(true);
                recycleMulti = SBSettings.Const[4354].Value.FloatValue;
                break;
            case ResourceItemType.MONEY:
                ContentText.text = SBSettings.String[16126].Msg;
                UseMoney.SetActive(true);
                MoneyBtn.gameObject.SetActive(true);
                recycleMulti = SBSettings.Const[4351].Value.FloatValue;
                break;
        }

        ContactText.text = "+" + CalculateBouncePoint(contactValue, recycleMulti).ToString();
        PowerText.text = "+" + CalculateBouncePoint(powerValue, recycleMulti).ToString();
        AgilityText.text = "+" + CalculateBouncePoint(agilityValue, recycleMulti).ToString();
        MentalText.text = "+" + CalculateBouncePoint(mentalValue, recycleMulti).ToString();
    }

    public int CalculateBouncePoint(int num, float recyeleMul)
    {
        // Rounds up after multiplying. For example, 25 × 0.3 = 7.5 gives 8, and 0 stays 0.
        // Convert.ToInt16 throws OverflowException for results above 32767.
        return System.Convert.ToInt16(System.Math.Ceiling((num * recyeleMul)));
    }

    private void SetBounceCostInfo()
    {
        // Each button's price comes from GrantController for its own currency and is shown as a
        // plain number.
        MoneyBtn.SetCost(_grantController.GetBounceCost(ResourceItemType.MONEY), "{0}");
        GoldBtn.SetCost(_grantController.GetBounceCost(ResourceItemType.GOLD), "{0}");
    }
    #endregion
}

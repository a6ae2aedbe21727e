/*
 * Silver widget. It shows UserData.Money in Number, either raw or shortened via ExFormatCurrency
 * when Shorten is set, and redraws on each MONEY user event between Initial and Delect. Its
 * buttons open the ADD_MONEY store page or a text tip built from basic entry 2's name and the
 * current amount, placed below and to the left of the widget.
 */
using UnityEngine;
using UnityEngine.UI;
using Common.Settings;
using static Common.Data.Datas;

using Engine.Utility;



using HeavyDutyInspector;

public class TopBarMoneyObj : BaseTopBarObj
{
    public override TopBarObj Type { get { return TopBarObj.TopBarMoneyObj; } }

    [HeavyDutyInspector.Comment("銀幣數量")]
    public Text Number;
    [HeavyDutyInspector.Comment("縮短顯示為x萬x千")]
    public bool Shorten;

    public override void Initial()
    {
        UserData.UserEvent.AddCallback<UpdateUserData.Event.UpdateUserDataType>(
            UpdateUserData.Event.UpdateUserDataType.MONEY, OnReset);
    }

    public override void Delect()
    {
        UserData.UserEvent.RemoveCallback<UpdateUserData.Event.UpdateUserDataType>(
            UpdateUserData.Event.UpdateUserDataType.MONEY, OnReset);
    }

    public override void ResetObj()
    {
        OnReset(null);
    }

    public void OnReset(object[] param = null)
    {
        if (Number == null) { return; }
        int currentNum = UserData.Money;
        Number.text = Shorten ? currentNum.ExFormatCurrency() : currentNum.ToString();
        // The change amount is the event's second element. ResetObj passes null, so it only
        // refreshes the text.
        if (param != null && param.Length > 1)
            TipManager.ShowResourceTip((int)param[1], Number, true, this.gameObject);
    }

    #region 按下'+'購買銀兩
    public void OnBuyMoney()
    {
        CoroutineEx.StartCoroutine(SimpleMarket.ShowByStoreType(StoreType.ADD_MONEY));
    }

    public void showMoneyTip() {
        Vector3 tipPosition = new Vector3(this.transform.position.x - 120f,
                                            this.transform.position.y - 80f,
                                            0);
        string tip = SBSettings.Basic[2].Name + UserData.Money.ToString();
        TipManager.ShowTip(Tip.TipID.NormalTip, tip, tipPosition);
    }
    #endregion
}

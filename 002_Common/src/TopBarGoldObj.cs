/*
 * Gold widget with no Initial of its own. Each OnEnable starts a coroutine that refreshes gold
 * through UserData.RefreshGold, then subscribes to GOLD events and redraws. The label shows the
 * raw count, or the ExFormatCurrency short form when Shorten is set. Its buttons open the in-app
 * purchase menu or a text tip.
 */
using System.Collections;

using UnityEngine;
using UnityEngine.UI;
using Common.Settings;
using static Common.Data.Datas;

using Engine.Utility;

using HeavyDutyInspector;

public class TopBarGoldObj : BaseTopBarObj
{
    public override TopBarObj Type { get { return TopBarObj.TopBarGoldObj; } }

    [HeavyDutyInspector.Comment("元寶數量")]
    public Text Number;
    [HeavyDutyInspector.Comment("縮短顯示為x萬x千")]
    public bool Shorten;
    
    void OnEnable() {
        CoroutineEx.StartCoroutine(UpdateGold());
    }


    IEnumerator UpdateGold() {
        // Subscribing waits for the refresh to finish, so the first redraw uses the refreshed
        // value.
        yield return CoroutineEx.StartCoroutine(UserData.RefreshGold());
        UserData.UserEvent.AddCallback<UpdateUserData.Event.UpdateUserDataType>(
                UpdateUserData.Event.UpdateUserDataType.GOLD, OnReset);
        OnReset(null);
    }

    public override void Delect()
    {
        UserData.UserEvent.RemoveCallback<UpdateUserData.Event.UpdateUserDataType>(
            UpdateUserData.Event.UpdateUserDataType.GOLD, OnReset);
    }

    public override void ResetObj()
    {
        OnReset(null);
    }

    public void OnReset(object[] param = null)
    {
        if (Number == null) { return; }
        int currentNum = UserData.Gold;
        Number.text = Shorten ? currentNum.ExFormatCurrency() : currentNum.ToString();
        // Gold events carry the change amount in the second element. A callback with fewer than
        // two elements, such as ResetObj's null, only updates the text.
        if (param != null && param.Length > 1)
            TipManager.ShowResourceTip((int)param[1], Number, true, this.gameObject);
    }

    #region 點擊購買購買金幣
    public void OnBuyGold()
    {
        CoroutineEx.StartCoroutine(InAppPurchaseMenu.Show());
    }

    public void showGoldTip() {
        Vector3 tipPosition = new Vector3(this.transform.position.x - 120f,
                                            this.transform.position.y - 80f,
                                            0);
        string tip = SBSettings.Basic[1].Name + UserData.Gold.ToString();
        TipManager.ShowTip(Tip.TipID.NormalTip, tip, tipPosition);
    }
    #endregion
}

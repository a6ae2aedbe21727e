/*
 * Top-bar widget for exploration points. It shows "current/max" from UserData and refreshes on the
 * EXPLORE user event between Initial and Delect. It never sets the base tip fields, so TipStr
 * stays empty while they keep their defaults. Its buttons open the ADD_EXPLORE store page or a
 * text tip showing the current count.
 */
using UnityEngine;
using UnityEngine.UI;
using Common.Settings;
using static Common.Data.Datas;

using Engine.Utility;



using Assets.Tip.Scripts.Events;
using HeavyDutyInspector;

public class TopBarExploreObj : TopBarEnergyObj
{
    public override TopBarObj Type { get { return TopBarObj.TopBarExploreObj; } }

    [HeavyDutyInspector.Comment("探索數量")]
    public Text Number;

    bool updateTipMode;

    public override void Initial()
    {
        UserData.UserEvent.AddCallback<UpdateUserData.Event.UpdateUserDataType>(
            UpdateUserData.Event.UpdateUserDataType.EXPLORE, OnReset);
    }

    public override void Delect()
    {
        UserData.UserEvent.RemoveCallback<UpdateUserData.Event.UpdateUserDataType>(
            UpdateUserData.Event.UpdateUserDataType.EXPLORE, OnReset);
    }

    public override void ResetObj()
    {
        OnReset();
    }

    public void OnReset(object[] param = null)
    {
        if (Number == null) { return; }
        int currentNum = UserData.Explore;
        // There is no cap check here, so values above the maximum show as they are, for example
        // 12/10.
        Number.text = currentNum.ToString() + "/" + UserData.ExploreMax;
    } 

    #region 點擊測試區域
    /// <summary>
    /// 按下'+'購買探索力
    /// </summary>
    public void OnBuyExplore()
    {
        CoroutineEx.StartCoroutine(SimpleMarket.ShowByStoreType(StoreType.ADD_EXPLORE));
    }

    public void showMoneyTip()
    {
        Vector3 tipPosition = new Vector3(this.transform.position.x - 120f,
                                            this.transform.position.y - 80f,
                                            0);
        // The text is the name of basic entry 82 followed by the current count.
        string tip = SBSettings.Basic[82].Name + UserData.Explore.ToString();
        TipManager.ShowTip(Tip.TipID.NormalTip, tip, tipPosition);
    }

    // 重寫HoverTip
    public override void ShowDurationTip()
    {
        // Marks the hover tip as open. The UDPATE callback is registered only when _duration is
        // positive, and OnUpdateMode applies the same test before unregistering.
        updateTipMode = true;
        base.ShowDurationTip();

        if (_duration > 0)
            TipManager.TipDataEvents.AddCallback<TipDataType>(TipDataType.UDPATE, OnUpdateMode);
    }

    void OnUpdateMode(object[] param = null)
    {
        updateTipMode = false;
        if (_duration > 0)
            TipManager.TipDataEvents.RemoveCallback<TipDataType>(TipDataType.UDPATE, OnUpdateMode);
    }
    #endregion
}

/*
 * Seal widget built on TopBarEnergyObj. Initial sets tip string 2107, item 4 and the total seal
 * time, then listens for SEAL and SEAL_EXTRA_TIME events. Value events redraw the label and bar
 * against the cap from level table 26 at the player's level. Duration events store the remaining
 * time; while the hover tip is open, they also refresh the total and push new tip text.
 */
using UnityEngine;
using UnityEngine.UI;
using Common.Settings;
using static Common.Data.Datas;


using Assets.Tip.Scripts.Events;
using HeavyDutyInspector;

public class TopBarSealObj : TopBarEnergyObj
{
    public override TopBarObj Type { get { return TopBarObj.TopBarSealObj; } }
    protected override StoreType EnergyType { get { return StoreType.RESTORE_SEAL; } }

    bool updateTipMode;
    
    public override void Initial() {
        _strID = 2107;
        _itemID = 4;
        _totalTime = UserData.SealTotalDuration;

        UserData.UserEvent.AddCallback<UpdateUserData.Event.UpdateUserDataType>(
            UpdateUserData.Event.UpdateUserDataType.SEAL, OnUpdateSeal);
        UserData.UserEvent.AddCallback<UpdateUserData.Event.UpdateUserDataType>(
            UpdateUserData.Event.UpdateUserDataType.SEAL_EXTRA_TIME, OnUpdateSealDuration);
    }

    public override void Delect() {
        UserData.UserEvent.RemoveCallback<UpdateUserData.Event.UpdateUserDataType>(
            UpdateUserData.Event.UpdateUserDataType.SEAL, OnUpdateSeal);
        UserData.UserEvent.RemoveCallback<UpdateUserData.Event.UpdateUserDataType>(
            UpdateUserData.Event.UpdateUserDataType.SEAL_EXTRA_TIME, OnUpdateSealDuration);
    }

    public override void ResetObj() {
        OnUpdateSeal();
        OnUpdateSealDuration();
    }

    public void OnUpdateSeal(object[] param=null) {
        int newValue = UserData.Seal;
        int maxValue = SBSettings.Level[26].Value(UserData.Level);
        SetEnergyNum(newValue, maxValue);
        SetEnergyBar(newValue, maxValue);

        // Any non-null argument array shows a change tip with its first element as the amount,
        // with no check on a second element. ResetObj passes null.
        if (param != null)
        { ShowResourceTip(((int)param[0]), this.gameObject); }
    }

    // 重寫HoverTip
    public override void ShowDurationTip()
    {
        updateTipMode = true;
        base.ShowDurationTip();
        OnUpdateSealDuration(null);

        // The UDPATE callback is added only when the duration is positive. OnUpdateMode removes it
        // under the same test and ends the live-update mode.
        if (_duration > 0)
            TipManager.TipDataEvents.AddCallback<TipDataType>(TipDataType.UDPATE, OnUpdateMode);
    }

    void OnUpdateMode(object[] param = null)
    {
        updateTipMode = false;
        if (_duration > 0)
            TipManager.TipDataEvents.RemoveCallback<TipDataType>(TipDataType.UDPATE, OnUpdateMode);
    }

    public void OnUpdateSealDuration(object[] param = null)
    {
        _duration = UserData.SealDuration;
        if (updateTipMode)
        {
            _totalTime = UserData.SealTotalDuration;
            TipManager.updateTip(TipStr);
        }
    }
}

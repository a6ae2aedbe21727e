/*
 * Top-bar stamina display. Initial subscribes to the stamina and stamina-duration user events,
 * Delect unsubscribes, and ResetObj pulls the current values without a tip. While a duration tip
 * is open, duration updates also reload the total time and refresh the tip text; the tip's UDPATE
 * event ends that mode.
 */
using Common.Settings;
using Common.Data;
using DG.Tweening;
using Common.Players;
using System;
using Common.Players.Enums;
using Engine;

public class TopBarStaminaObj : TopBarEnergyObj {

    private bool updateTipMode = false;

    public override TopBarObj Type {
        get {
            return TopBarObj.TopBarStaminaObj;
        }
    }

    protected override StoreType EnergyType {
        get { return StoreType.RESTORE_STAMINA; }
    }

    #region Life Cycle

    public override void Initial() {
        _strID = 2106;
        _itemID = 3;
        _totalTime = Datas.UserData.StaminaTotalDuration;
        Datas.UserData.UserEvent.AddCallback(UpdateUserData.Event.UpdateUserDataType.STAMINA, OnUpdateStamina);
        Datas.UserData.UserEvent.AddCallback(UpdateUserData.Event.UpdateUserDataType.STAMINA_EXTRA_TIME, OnUpdateStaminaDuration);
    }

    public override void Delect() {
        Datas.UserData.UserEvent.RemoveCallback(UpdateUserData.Event.UpdateUserDataType.STAMINA, OnUpdateStamina);
        Datas.UserData.UserEvent.RemoveCallback(UpdateUserData.Event.UpdateUserDataType.STAMINA_EXTRA_TIME, OnUpdateStaminaDuration);
    }

    public override void ResetObj() {
        OnUpdateStamina();
        OnUpdateStaminaDuration();
    }

    #endregion

    #region Event Process

    public void OnUpdateStamina(object[] param = null) {
        var currentCount = Datas.UserData.Stamina;
        // The maximum is a level setting evaluated at the user's current level.
        var maxCount = SBSettings.Level[22].Value(Datas.UserData.Level);
        SetEnergyNum(currentCount, maxCount);
        SetEnergyBar(currentCount, maxCount);
        // A parameter means the call came from an event, and its first value is shown as a
        // resource tip; ResetObj passes null, so no tip appears.
        if (param != null)
            ShowResourceTip((int)param[0], gameObject);
    }

    public override void ShowDurationTip() {
        updateTipMode = true;
        base.ShowDurationTip();
        OnUpdateStaminaDuration();
        // The listener is added only while a countdown is running; OnUpdateMode then turns tip
        // mode off on the tip's next update.
        if (_duration > 0) {
            TipManager.TipDataEvents.AddCallback(Assets.Tip.Scripts.Events.TipDataType.UDPATE, OnUpdateMode);
        }
    }

    private void OnUpdateMode(object[] obj = null) {
        updateTipMode = false;
        if (_duration > 0) {
            TipManager.TipDataEvents.RemoveCallback(Assets.Tip.Scripts.Events.TipDataType.UDPATE, OnUpdateMode);
        }
    }

    public void OnUpdateStaminaDuration(object[] param = null) {
        _duration = Datas.UserData.StaminaDuration;
        // Outside tip mode only the remaining duration is stored; in tip mode the total time is
        // reloaded and the open tip text is refreshed.
        if (updateTipMode) {
            _totalTime = Datas.UserData.StaminaTotalDuration;
            TipManager.updateTip(TipStr);
        }
    }

    #endregion
}

using Common.Query;
using Common.Settings;
using Common.Data;
using Common.Data.Datas;
using Common.Char.Base;
using Common.Char.Creator;
using Common.Scene.Command;
using Common.Spawn;
using Common.Soul;
using Common.Char.Base.UWC;
using Common.Char;
using Common.Char.Renderer;
using DG.Tweening;
using StateMachineEx;
using Common.Players;
using Common.Resource;
using Common.Scene.Command.Machines;
using System;
using Camera;
using Common.Shops;
using Common.Players.Enums;
using Common.Drama.Enums;
using Common.Touch;
using Common.Char.Base.Enums;
using Common.Char.Base.UWC.Commands;
using Engine.Soul;
using Common.Gotcha;
using Common.Char.Renderer.Commands;
using Common.Char.Base.UWC.Datas;
using Common.Char.Enums;
using Common.Char.Base.UWC.Renderer;
using Common.Scene;
using Common.Char.Renderer.Enums;
using Common.Struct;
using Common.Combat.Enums;
using Common.Callback;
using Common.Scene.Manager;
using Engine;
using Common.Motions;
using Common.Utility;
using Common.Combat.Stage;
using Common.Sound;
using Engine.Character.Base.Enums;

/// <summary>
/// Top bar entry for stamina: fills the shared energy bar from user data and keeps the refill tip
/// current while it is shown.
/// </summary>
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

    /// <summary>
    /// Subscribes to stamina and refill-time changes; every callback added here is removed again in
    /// Delect, so the two lists must stay in step.
    /// </summary>
    public override void Initial() {
        _strID = 2106;
        _itemID = 3;
        _totalTime = UserData.StaminaTotalDuration;
        UserData.UserEvent.AddCallback(UpdateUserData.Event.UpdateUserDataType.STAMINA, OnUpdateStamina);
        UserData.UserEvent.AddCallback(UpdateUserData.Event.UpdateUserDataType.STAMINA_EXTRA_TIME, OnUpdateStaminaDuration);
    }

    public override void Delect() {
        UserData.UserEvent.RemoveCallback(UpdateUserData.Event.UpdateUserDataType.STAMINA, OnUpdateStamina);
        UserData.UserEvent.RemoveCallback(UpdateUserData.Event.UpdateUserDataType.STAMINA_EXTRA_TIME, OnUpdateStaminaDuration);
    }

    public override void ResetObj() {
        OnUpdateStamina();
        OnUpdateStaminaDuration();
    }

    #endregion

    #region Event Process

    /// <summary>
    /// When the event passes a parameter, its first element is shown as a resource tip; a direct
    /// call without arguments only redraws the count and bar.
    /// </summary>
    public void OnUpdateStamina(object[] param = null) {
        var currentCount = UserData.Stamina;
        // The cap depends on the player level, so it is re-read on every update instead of being
        // cached.
        var maxCount = SBSettings.Level[22].Value(UserData.Level);
        SetEnergyNum(currentCount, maxCount);
        SetEnergyBar(currentCount, maxCount);
        if (param != null)
            ShowResourceTip((int)param[0], gameObject);
    }

    /// <summary>
    /// The flag is raised before the base tip opens, so the duration refresh below also refreshes
    /// the tip text.
    /// </summary>
    public override void ShowDurationTip() {
        updateTipMode = true;
        base.ShowDurationTip();
        OnUpdateStaminaDuration();
        // The tip-update listener is only added while a refill is pending; OnUpdateMode removes it
        // under the same check.
        if (_duration > 0) {
            TipManager.TipDataEvents.AddCallback(Assets.Tip.Scripts.Events.TipDataType.UDPATE, OnUpdateMode);
        }
    }

    /// <summary>
    /// Leaves tip mode on the next tip update, so later duration changes stop rewriting the tip.
    /// </summary>
    private void OnUpdateMode(object[] obj = null) {
        updateTipMode = false;
        if (_duration > 0) {
            TipManager.TipDataEvents.RemoveCallback(Assets.Tip.Scripts.Events.TipDataType.UDPATE, OnUpdateMode);
        }
    }

    /// <summary>
    /// The total time is re-read only in tip mode, because only the visible tip needs it.
    /// </summary>
    public void OnUpdateStaminaDuration(object[] param = null) {
        _duration = UserData.StaminaDuration;
        if (updateTipMode) {
            _totalTime = UserData.StaminaTotalDuration;
            TipManager.updateTip(TipStr);
        }
    }

    #endregion
}

/*
 * Food widget built on TopBarEnergyObj. Initial fixes the tip string and item ids and the starting
 * total time, then listens for FOOD and FOOD_EXTRA_TIME events. Value changes redraw the label and
 * bar against the cap from level table 31 at the player's level. While the hover tip is open,
 * updateTipMode lets each duration event rewrite the tip text until the tip manager's UDPATE event
 * turns it off.
 */
using UnityEngine;
using UnityEngine.UI;
using Engine.Utility;
using Common.Settings;
using static Common.Data.Datas;


using Assets.Tip.Scripts.Events;
using HeavyDutyInspector;

public class TopBarFoodObj : TopBarEnergyObj
{
    public override TopBarObj Type { get { return TopBarObj.TopBarFoodObj; } }
    protected override StoreType EnergyType { get { return StoreType.RESTORE_FOOD; } }

    bool updateTipMode;

    public override void Initial()
    {
        _strID = 2108;
        _itemID = 5;
        _totalTime = UserData.FoodTotalDuration;

        UserData.UserEvent.AddCallback<UpdateUserData.Event.UpdateUserDataType>(
            UpdateUserData.Event.UpdateUserDataType.FOOD, OnUpdateFood);
        UserData.UserEvent.AddCallback<UpdateUserData.Event.UpdateUserDataType>(
            UpdateUserData.Event.UpdateUserDataType.FOOD_EXTRA_TIME, OnUpdateFoodDuration);
    }

    public override void Delect()
    {
        UserData.UserEvent.RemoveCallback<UpdateUserData.Event.UpdateUserDataType>(
            UpdateUserData.Event.UpdateUserDataType.FOOD, OnUpdateFood);
        UserData.UserEvent.RemoveCallback<UpdateUserData.Event.UpdateUserDataType>(
            UpdateUserData.Event.UpdateUserDataType.FOOD_EXTRA_TIME, OnUpdateFoodDuration);
    }

    public override void ResetObj()
    {
        OnUpdateFood();
        OnUpdateFoodDuration();
    }

    public void OnUpdateFood(object[] param = null)
    {
        int newValue = UserData.Food;
        int maxValue = SBSettings.Level[31].Value(UserData.Level);
        SetEnergyNum(newValue, maxValue);
        SetEnergyBar(newValue, maxValue);

        Json receiveArray = (Json)param;

        // The change tip appears only when an event passes a non-null first element and true as
        // the second element; the first element is the amount shown. ResetObj passes null, so it
        // never shows the tip.
        if (param != null && receiveArray[0] != null && (bool)receiveArray[1])
        { ShowResourceTip(((int)param[0]), this.gameObject); }
    }

    // 重寫HoverTip
    public override void ShowDurationTip()
    {
        updateTipMode = true;
        base.ShowDurationTip();
        // Runs right after the tip is shown, so _duration and _totalTime are current and the text
        // is pushed through TipManager.updateTip.
        OnUpdateFoodDuration(null);

        if (_duration > 0)
            TipManager.TipDataEvents.AddCallback<TipDataType>(TipDataType.UDPATE, OnUpdateMode);
    }

    void OnUpdateMode(object[] param = null)
    {
        updateTipMode = false;
        if (_duration > 0)
            TipManager.TipDataEvents.RemoveCallback<TipDataType>(TipDataType.UDPATE, OnUpdateMode);
    }

    public void OnUpdateFoodDuration(object[] param = null)
    {
        _duration = UserData.FoodDuration;
        if (updateTipMode)
        {
            _totalTime = UserData.FoodTotalDuration;
            TipManager.updateTip(TipStr);
        }
    }
}

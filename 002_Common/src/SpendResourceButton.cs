/*
 * Button that spends a user resource. It shows the cost and colors it white when the user has
 * enough of the resource named by Type, red when not. A click is passed on only when the cost can
 * be paid; otherwise the matching not-enough message is shown. It listens to user data events for
 * Type from Start until OnDestroy, so the color follows balance changes, and SetType moves that
 * subscription.
 */
using System;
using Common.Data;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SpendResourceButton : ButtonEx2
{
    [HeavyDutyInspector.Comment("消費", HeavyDutyInspector.CommentType.Info)]
    public Text UICost;
    [HeavyDutyInspector.Comment("消費種類", HeavyDutyInspector.CommentType.Info)]
    public UpdateUserData.Event.UpdateUserDataType Type;

    /// <summary>
    /// Stays -1 until SetCost runs, so until then any balance of zero or more counts as enough.
    /// </summary>
    private int _cost = -1;

    protected override void Start()
    {
        base.Start();
        Datas.UserData.UserEvent.AddCallback(Type, UpdateState);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        Datas.UserData.UserEvent.RemoveCallback(Type, UpdateState);
    }

    public void SetType(UpdateUserData.Event.UpdateUserDataType type)
    {
        // Unsubscribes from the old type before subscribing to the new one, so only one callback
        // stays registered.
        Datas.UserData.UserEvent.RemoveCallback(Type, UpdateState);
        Type = type;
        Datas.UserData.UserEvent.AddCallback(Type, UpdateState);
    }

    public void SetCost(int cost, string format = "{0}")
    {
        if (UICost != null)
        {
            // format receives the cost as {0}. The default shows the bare number.
            UICost.text = string.Format(format, cost);
        }

        _cost = cost;
        // Recolors right away instead of waiting for the next user data event.
        UpdateState();
    }

    public bool IsCanSpend()
    {
        var ud = Datas.UserData;
        switch (Type)
        {
            case UpdateUserData.Event.UpdateUserDataType.GOLD:
                return ud.Gold >= _cost;
            case UpdateUserData.Event.UpdateUserDataType.MONEY:
                return ud.Money >= _cost;
            case UpdateUserData.Event.UpdateUserDataType.STAMINA:
                return ud.Stamina >= _cost;
            case UpdateUserData.Event.UpdateUserDataType.SEAL:
                return ud.Seal >= _cost;
            case UpdateUserData.Event.UpdateUserDataType.FOOD:
                return ud.Food >= _cost;
            case UpdateUserData.Event.UpdateUserDataType.JADE1:
                return ud.Jade1 >= _cost;
            case UpdateUserData.Event.UpdateUserDataType.JADE2:
                return ud.Jade2 >= _cost;
            case UpdateUserData.Event.UpdateUserDataType.JADE3:
                return ud.Jade3 >= _cost;
            case UpdateUserData.Event.UpdateUserDataType.JADE4:
                return ud.Jade4 >= _cost;
            case UpdateUserData.Event.UpdateUserDataType.WAR_FLAG:
                return ud.WarFlag >= _cost;
            case UpdateUserData.Event.UpdateUserDataType.ELITE_TOKEN:
                return ud.EliteToken >= _cost;
        }
        // Types without a case are never affordable. ShowMsg has no message for them either, so a
        // click on such a button does nothing.
        return false;
    }

    private void ShowMsg()
    {
        switch (Type)
        {
            case UpdateUserData.Event.UpdateUserDataType.GOLD:
                {
                    CommonMessage.NotEnoughGold();
                }
                break;
            case UpdateUserData.Event.UpdateUserDataType.MONEY:
                {
                    CommonMessage.NotEnoughMoney();
                }
                break;
            case UpdateUserData.Event.UpdateUserDataType.STAMINA:
                {
                    CommonMessage.NotEnoughStamina();
                }
                break;
            case UpdateUserData.Event.UpdateUserDataType.SEAL:
                {
                    CommonMessage.NotEnoughSeal();
                }
                break;
            case UpdateUserData.Event.UpdateUserDataType.FOOD:
                {
                    CommonMessage.NotEnoughFood();
                }
                break;
            case UpdateUserData.Event.UpdateUserDataType.JADE1:
                {
                    CommonMessage.NotEnoughJade1();
                }
                break;
            case UpdateUserData.Event.UpdateUserDataType.JADE2:
                {
                    CommonMessage.NotEnoughJade2();
                }
                break;
            case UpdateUserData.Event.UpdateUserDataType.JADE3:
                {
                    CommonMessage.NotEnoughJade3();
                }
                break;
            case UpdateUserData.Event.UpdateUserDataType.JADE4:
                {
                    CommonMessage.NotEnoughJade4();
                }
                break;
            case UpdateUserData.Event.UpdateUserDataType.WAR_FLAG:
                {
                    CommonMessage.NotEnoughWarFlag();
                }
                break;
            case UpdateUserData.Event.UpdateUserDataType.ELITE_TOKEN:
                {
                    CommonMessage.NotEnoughEliteToken();
                }
                break;
        }
    }

    /// <summary>
    /// param is unused. It matches the user data event callback signature, and the null default
    /// lets SetCost call it directly.
    /// </summary>
    public void UpdateState(object[] param = null)
    {
        if (UICost != null)
        {
            UICost.color = IsCanSpend() ? Color.white : Color.red;
        }
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        // A non-interactable button ignores clicks entirely and shows no message.
        if (interactable)
        {
            if (IsCanSpend())
            {
                base.OnPointerClick(eventData);
            }
            else
            {
                ShowMsg();
            }
        }
    }

    protected override void Normal()
    {
        base.Normal();
        // Normal and Disable swap the cost text material. Both need UICost assigned, because they
        // use it without a null check.
        UICost.material = null;
    }

    protected override void Disable()
    {
        base.Disable();
        UICost.material = Control.TextDisableMaterial;
    }
}

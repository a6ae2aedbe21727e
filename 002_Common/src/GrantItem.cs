/*
 * Lists enhancement items for the grant screen under five filter tabs and lets the player pick how
 * many of each to use. AwakeStage looks up the GrantController stage and subscribes OnItemPanel to
 * its SELECT_ITEM event. Each refresh goes through ShowItem, which builds an ID list, passes it to
 * SetItemList and reapplies the auto-select button state. ResetItem fills one item object from the
 * owned count and the controller's selected count, and the add, subtract, auto-select and use
 * handlers write the choices back to the controller, which holds the selection. _currentFilter and
 * _autoStatus persist between calls, so later refreshes reuse the last tab and button mode.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;  
using Common.EnhanceItem.Enums;
using Common.EnhanceItem;
using static Common.Data.Datas;
using Common.Settings;
using HeavyDutyInspector;

public class GrantItem : SelectPanel
{
	/// <summary>使用道具按鈕</summary>
    [Comment("使用道具按鈕", CommentType.Info)]
    public Button UsedItemBtn;

    [Comment("篩選\"擁有道具(選取中)\"", CommentType.Info)]
    public GameObject ShowCanUse;

    [Comment("篩選\"技巧道具(選取中)\"", CommentType.Info)]
    public GameObject ShowContact;

    [Comment("篩選\"力量道具(選取中)\"", CommentType.Info)]
    public GameObject ShowPower;

    [Comment("篩選\"敏捷道具(選取中)\"", CommentType.Info)]
    public GameObject ShowAgility;

    [Comment("篩選\"精神道具(選取中)\"", CommentType.Info)]
    public GameObject ShowMental;

    GrantController _grantController;

    /// <summary>
    /// Tab whose items are listed; OnItemPanel reuses it so a selection event redraws the same tab.
    /// </summary>
    GrantItemFilter _currentFilter;

    /// <summary>
    /// Whether the auto button selects (Auto) or clears (Cancel) on its next press; only
    /// ChangeStatus writes it.
    /// </summary>
    GrantItemAutoStatus _autoStatus;

	/// <summary>
	/// True when at least one owned item can still be added by the controller; computed at the end
	/// of each ShowItem and false until the first one runs.
	/// </summary>
	bool _canAutoSelect;

    public enum GrantItemFilter
    {
        CanUse = -1,
        Contact = 2,
        Power = 4,
        Agility = 3,
        Mental = 1,
    }

    public enum GrantItemAutoStatus
    {
        Auto, Cancel
    }

    public override void AwakeStage()
    {
        base.AwakeStage();

        _grantController = (GrantController)Engine.Stage.StageManager.GetStage(SID.GrantController);
        // Without the controller the method stops here, so the SELECT_ITEM callback is never
        // registered and the panel keeps its position and active state.
        if (_grantController == null)
        {
            DebugEx.LogError("GrantItem : GrantController is Not Find");
            return;
        }

        // These checks only log; ShowItem calls SetActive on all five markers, so each must be
        // assigned in the inspector.
        if (ShowCanUse == null)
        {
            DebugEx.LogError("GrantItem : ShowCanUse is Not Find");
        }

        if (ShowContact == null)
        {
            DebugEx.LogError("GrantItem : ShowContact is Not Find");
        }

        if (ShowPower == null)
        {
            DebugEx.LogError("GrantItem : ShowPower is Not Find");
        }

        if (ShowAgility == null)
        {
            DebugEx.LogError("GrantItem : ShowAgility is Not Find");
        }

        if (ShowMental == null)
        {
            DebugEx.LogError("GrantItem : ShowMental is Not Find");
        }

        _currentFilter = GrantItemFilter.CanUse;

        // Each SELECT_ITEM event redraws the current tab through OnItemPanel; EndStage removes
        // this callback.
        _grantController.GrantEvent.AddCallback(
            Grant.Event.GrantEventType.SELECT_ITEM,
            OnItemPanel);

        transform.localPosition = Vector3.zero;
        gameObject.SetActive(false);
    }

    public override IEnumerator ShowStage(SID fromSid, object[] param)
    {
        gameObject.SetActive(true);

        // Showing always resets to Auto mode using the flag left by the latest ShowItem, so the
        // button stays disabled while nothing owned can be added.
        ChangeStatus(GrantItemAutoStatus.Auto, _canAutoSelect);

        yield break;
    }

    public override void EndStage()
    {
        // Guarded because AwakeStage returns before subscribing when the controller lookup fails.
        if (_grantController != null)
        {
            _grantController.GrantEvent.RemoveCallback(
                Grant.Event.GrantEventType.SELECT_ITEM,
                OnItemPanel);
        }
        base.EndStage();
    }

    public void OnItemPanel(object[] param)
    {
        // Passes the current page so the list is redrawn in place instead of jumping back to the
        // first page.
        ShowItem(_currentFilter, CurrectPage);
        UsedItemBtn.interactable = _grantController.IsSelectItem();
    }


    public override IEnumerator HideStage()
    {
        gameObject.SetActive(false);

        yield break;
    }

    protected override void ResetItem(GameObject obj, int itemID)
    {
        EnhanceItemObj itemObj = obj.GetComponent<EnhanceItemObj>();
        if (itemObj != null)
        {
            // 物件
            int itemNumber = UserData.GetEnhanceItemNum(itemID);
            EnhanceItemDB itemData = new EnhanceItemDB(itemID, itemNumber);
            itemObj.ResetItem(itemData);
            // The selected count comes from the controller, so entries keep the player's picks
            // across redraws and tab switches.
            itemObj.SetSelectNumber(_grantController.GetUsedItemNum(itemID));
            // Buttons stay usable if more can be added or some are already selected, so a
            // maxed-out item can still be reduced; with 2 selected and no room left, CanAddNumber
            // is false but SelectNumber > 0 enables them.
            itemObj.UpdateButton(
                _grantController.CanAddNumber(itemID) 
                || itemObj.SelectNumber > 0);
        }
    }

	public void OnShowCanUseItem()
	{
        _currentFilter = GrantItemFilter.CanUse;
        // Called with no page, which ShowItem turns into page 0, so switching tabs starts from the
        // first page.
        ShowItem(_currentFilter);
	}

    public void OnShowContactItem()
    {			
		_currentFilter = GrantItemFilter.Contact;
        ShowItem(_currentFilter);
    }

    public void OnShowPowerItem()
    {			
		_currentFilter = GrantItemFilter.Power;
        ShowItem(_currentFilter);
    }

    public void OnShowAgilityItem()
    {
		_currentFilter = GrantItemFilter.Agility;
        ShowItem(_currentFilter);
    }

    public void OnShowMentalItem()
	{
        _currentFilter = GrantItemFilter.Mental;
        ShowItem(_currentFilter);
	}
		
    private void ShowItem(GrantItemFilter filter, int targetPage = -1)
    {
        // All five tab markers are hidden first so the matching case turns exactly one back on.
        ShowCanUse.SetActive(false);
        ShowContact.SetActive(false);
        ShowPower.SetActive(false);
        ShowAgility.SetActive(false);
        ShowMental.SetActive(false);

        // Stays null for a filter value outside the five cases, and then the list is left
        // unchanged.
        IList<int> itemList = null;

        switch (filter)
        {
            case GrantItemFilter.CanUse:
                // 持有的道具(important) 
                itemList = GetCanUseItemList();
                ShowCanUse.SetActive(true);
                break;

            case GrantItemFilter.Contact:
                // 技巧的道具
                itemList = GetAbilityItemList(EnhanceItemAbility.CONTACT);
                ShowContact.SetActive(true);
                break;

            case GrantItemFilter.Power:
                // 力量的道具
                itemList = GetAbilityItemList(EnhanceItemAbility.POWER);
                ShowPower.SetActive(true);
                break;
            

            case GrantItemFilter.Agility:
                // 敏捷的道具
                itemList = GetAbilityItemList(EnhanceItemAbility.AGILITY);
                ShowAgility.SetActive(true);
                break;

            case GrantItemFilter.Mental:
                // 精神的道具
                itemList = GetAbilityItemList(EnhanceItemAbility.MENTAL);
                ShowMental.SetActive(true);
                break;
        }

        // The default targetPage of -1 maps to page 0; any other value passes through, so
        // OnItemPanel's current page 2 stays 2.
        if (itemList != null)
        {
            // 從第一頁開始
            SetItemList(itemList, targetPage == -1 ? 0 : targetPage);
        }
			
		// Uses the owned-item list regardless of the visible tab, so the auto button reflects
		// everything the player holds, not only the filtered items.
		_canAutoSelect = CanAddNumber(GetCanUseItemList());
		ChangeStatus(_autoStatus, _canAutoSelect);
    }

	/// <summary>
	/// Returns true on the first ID the controller still accepts; an empty list returns false.
	/// </summary>
	private bool CanAddNumber(IList<int> itemList)
	{
		for(int i=0;i<itemList.Count;i++)
		{
			if (_grantController.CanAddNumber(itemList[i]))
			{
				return true;
			}
		}
		return false;
	}

    /// <summary>
    /// With no argument, starts from every configured item ID; keeps IDs whose owned count is above
    /// zero, preserving their order.
    /// </summary>
    private IList<int> GetCanUseItemList(IList<int> enhanceItemList = null)
    {
        if (enhanceItemList == null)
        {
            enhanceItemList = SBSettings.EnhanceItem.GetItemIDs();
        }

        var canUseList = new List<int>();
        for (int i = 0; i < enhanceItemList.Count; i++)
        {
            if (UserData.GetEnhanceItemNum(enhanceItemList[i]) > 0)
            {
                canUseList.Add(enhanceItemList[i]);
            }
        }

        return canUseList;
    }

    /// <summary>
    /// Includes every configured item of the given ability, owned or not; ResetItem then shows
    /// unowned ones with a count of 0.
    /// </summary>
    private IList<int> GetAbilityItemList(EnhanceItemAbility ability)
    {
        var enhanceItemList = SBSettings.EnhanceItem.GetItemIDs();

        var list = new List<int>();
        for (int i = 0; i < enhanceItemList.Count; i++)
        {
            if (SBSettings.EnhanceItem[enhanceItemList[i]].AbilityId == (int)ability)
            {
                list.Add(enhanceItemList[i]);
            }
        }

        return list;
    }

    public void OnSendAddNumberMessage(object[] param)
    {
        // param[0] must be the EnhanceItemObj that sent the message; the cast throws on anything
        // else.
        EnhanceItemObj addObj = (EnhanceItemObj)param[0];
        // The object adjusts its own SelectNumber within the controller's limit, then that number
        // is written back, so the controller's copy is the one the grant uses.
        addObj.OnAdd(_grantController.GetMaxCanAddNumber(addObj.ItemInfo.Id));
        _grantController.SetUsedItemNum(addObj.ItemInfo.Id, addObj.SelectNumber);
        UsedItemBtn.interactable = _grantController.IsSelectItem();

        UpdateItemPanel();
    }

    public void OnSendSubNumberMessage(object[] param)
    {
        EnhanceItemObj subObj = (EnhanceItemObj)param[0];
        subObj.OnSub(_grantController.GetMaxCanAddNumber(subObj.ItemInfo.Id));
        // Same flow as adding, with OnSub lowering the count before it is written back.
        _grantController.SetUsedItemNum(subObj.ItemInfo.Id, subObj.SelectNumber);
        UsedItemBtn.interactable = _grantController.IsSelectItem();
        UpdateItemPanel();
    }

    // 確定強化
    public void OnUsed()
    {
        _grantController.OnGrant();
        // Called with the default flag, so the auto button is enabled after granting.
        ChangeStatus(GrantItemAutoStatus.Auto);
    }


    public void OnAutoSelect()
    {
        // In Auto mode the controller picks items and the visible objects copy its counts; in
        // Cancel mode the visible counts are zeroed before the controller clears its picks; each
        // branch flips the mode.
        if(_autoStatus == GrantItemAutoStatus.Auto)
        {
            _grantController.AutoSelect();
            UsedItemBtn.interactable = _grantController.IsSelectItem();

            //更新頁面的資料
            for (int i = 0; i < _objList.Count; i++)
            {
                EnhanceItemObj obj = _objList[i].GetComponent<EnhanceItemObj>();
                if (obj != null)
                {
                    // Only active objects are synced; inactive ones pick up the controller's
                    // counts whenever ResetItem fills them.
                    if (_objList[i].activeInHierarchy)
                    {
                        obj.SetSelectNumber(_grantController.GetUsedItemNum(obj.ItemInfo.Id));
                    }
                }
            }

            ChangeStatus(GrantItemAutoStatus.Cancel, _canAutoSelect);
        }
        else
        {
            for (int i = 0; i < _objList.Count; i++)
            {
                EnhanceItemObj obj = _objList[i].GetComponent<EnhanceItemObj>();
                if (obj != null)
                {
                    if (_objList[i].activeInHierarchy)
                    {
                        obj.SetSelectNumber(0);
                    }
                }
            }
            _grantController.CancelAutoSelect();
            UsedItemBtn.interactable = _grantController.IsSelectItem();
            ChangeStatus(GrantItemAutoStatus.Auto);
        }
    }

	/// <summary>
	/// Relies on child objects named Button_Automatic and Button_Automatic/Text; the label comes
	/// from string table entry 416 in Auto mode and 417 in Cancel mode.
	/// </summary>
	private void ChangeStatus(GrantItemAutoStatus status, bool canAutoSelect = true)
    {
		_autoStatus = status;
		if(_autoStatus == GrantItemAutoStatus.Auto)
		{
			transform.Find("Button_Automatic/Text").GetComponent<Text>().text = SBSettings.String[416].Msg;
			transform.Find("Button_Automatic").GetComponent<Button>().interactable = canAutoSelect;		
		}
		else
 		{
			transform.Find("Button_Automatic/Text").GetComponent<Text>().text = SBSettings.String[417].Msg;
			// Cancel mode is always clickable so the player can undo an automatic selection.
			transform.Find("Button_Automatic").GetComponent<Button>().interactable = true;
		}
    }
}

/*
 * Drives the UI row for one enhance item. ResetItem stores the item and fills in the icon, name,
 * owned count, ability text and a selection count of 0, while Clear drops the item and hides those
 * parts. The add and sub button handlers only send messages upward. OnAdd and OnSub, called with a
 * limit, change the selection count with wrap-around. Most setters skip their work when their UI
 * field is unassigned.
 */
using UnityEngine;
using UnityEngine.UI;
using Common.EnhanceItem.Enums;
using Common.Settings;
using Engine.Datas;
using HeavyDutyInspector;

public class EnhanceItemObj : MonoBehaviour
{
    [Comment("道具圖式", CommentType.Info)]
    public RawImage UIImage;
    [Comment("道具名稱", CommentType.Info)]
    public Text UIName;
    [Comment("道具功能", CommentType.Info)]
    public Text UIAbility;
    [Comment("道具目前數量", CommentType.Info)]
    public Text UIItemNumber;
    [Comment("道具目前選取數量", CommentType.Info)]
    public Text UIItemSelectNumber;
    [Comment("增加按鈕", CommentType.Info)]
    public Button UIAddButton;
    [Comment("減少按鈕", CommentType.Info)]
    public Button UISubButton;

    /// <summary>
    /// Null after Clear, and OnAdd reads it, so OnAdd needs an earlier ResetItem.
    /// </summary>
    protected Common.EnhanceItem.EnhanceItemBase _itemInfo;
    public Common.EnhanceItem.EnhanceItemBase ItemInfo { get { return _itemInfo; } }
    protected int _selectNumber;
    public int SelectNumber { get { return _selectNumber; } }

    public void ResetItem(Common.EnhanceItem.EnhanceItemBase itemInfo)
    {
        _itemInfo = itemInfo;
        InitialItemInfo();
    }

    protected virtual void InitialItemInfo()
    {
 	    RequestItemTexture();
        SetName(_itemInfo.Name);
        SetItemNumber(_itemInfo.Number);
        SetSelectNumber(0);
        SetAbility(_itemInfo.Ability, _itemInfo.Mete);
    }

    public void Clear()
    {
        _itemInfo = null;
        ClearCardInfo();
    }

    protected virtual void ClearCardInfo()
    {
        ClearItemTexture();
        ClearName();
        ClearAbility();
        ClearItemNumber();
        ClearSelectNumber();
    }

    void RequestItemTexture()
    {
        UIImage.ExSetTexture(_itemInfo.Path, 1, Engine.Datas.StorageType.WeakSave);
    }
    public void ClearItemTexture()
    {
        if (UIImage == null) { return; }
        UIImage.texture = null;
        UIImage.enabled = false;
    }

    public void SetName(string name, string format = "{0}")
    {
        if (UIName == null) { return; }
        UIName.text = string.Format(format, name);
        UIName.gameObject.SetActive(true);
    }
    public void ClearName()
    {
        if (UIName == null) { return; }
        UIName.gameObject.SetActive(false);
    }

    public void SetItemNumber(int num, string format = "{0}")
    {
        if (UIItemNumber == null) { return; }
        UIItemNumber.text = string.Format(format, num.ToString());
        UIItemNumber.gameObject.SetActive(true);
    }
    public void ClearItemNumber()
    {
        if (UIItemNumber == null) { return; }
        UIItemNumber.gameObject.SetActive(false);
    }

    public void SetSelectNumber(int num, string format = "{0}")
    {
        // Stored before the null check, so the count stays tracked even when the prefab has no
        // selection label.
        _selectNumber = num;
        if (UIItemSelectNumber == null) { return; }
        UIItemSelectNumber.text = string.Format(format, num.ToString());
        UIItemSelectNumber.gameObject.SetActive(true);
    }
    public void ClearSelectNumber()
    {
        if (UIItemSelectNumber == null) { return; }
        UIItemSelectNumber.gameObject.SetActive(false);
    }

    public void SetAbility(EnhanceItemAbility ability, int mete)
    {
        string colorStr = string.Empty;
        // The colour is chosen before the UIAbility check and is used only in the rich-text tag
        // below; any unknown ability falls back to white.
        switch (ability)
        {
            case EnhanceItemAbility.MENTAL:
                colorStr = "#96cc6b";
                break;
            case EnhanceItemAbility.CONTACT:
                colorStr = "#5694c9";
                break;
            case EnhanceItemAbility.AGILITY:
                colorStr = "#cd86e1";
                break;
            case EnhanceItemAbility.POWER:
                colorStr = "#eaba53";
                break;
            default:
                colorStr = "#ffffff";
                break;
        }

        if (UIAbility == null) { return; }
        // The format string id is 17200 plus the ability value minus 1, so an ability of 1 reads
        // entry 17200 and an ability of 2 reads 17201. Mete is passed as the format argument.
        UIAbility.text = "<color="+colorStr+">" + string.Format(SBSettings.String[17200 + ((int)ability) -1].Msg, mete) + "</color>";
        UIAbility.gameObject.SetActive(true);
    }
    public void ClearAbility()
    {
        if (UIAbility == null) { return; }
        UIAbility.gameObject.SetActive(false);
    }

    public void UpdateButton(bool canAddItem)
    {
        // Both buttons are enabled or disabled together by the same flag.
        UIAddButton.interactable = canAddItem;
        UISubButton.interactable = canAddItem;
    }

    public void OnSendAddNumber()
    {
        // Sends OnSendAddNumberMessage to this object and its ancestors, with a one-element array
        // holding this component. DontRequireReceiver keeps the call silent when no one handles
        // it.
        SendMessageUpwards("OnSendAddNumberMessage", new object[1] { this }, SendMessageOptions.DontRequireReceiver);
    }

    public void OnSendSubNumber()
    {
        SendMessageUpwards("OnSendSubNumberMessage", new object[1] { this }, SendMessageOptions.DontRequireReceiver);
    }

    public void OnAdd(int maxCanAddItem)
    {
        // Counting up wraps to 0 once the count passes the owned Number, or whenever maxCanAddItem
        // is 0. With 3 owned and the count at 3, the next add gives 4, which resets to 0.
        // maxCanAddItem matters here only when it is 0.
        _selectNumber++;
        if (_selectNumber > _itemInfo.Number || maxCanAddItem == 0)
        {
            _selectNumber = 0;
        }
        SetSelectNumber(_selectNumber);
    }

    public void OnSub(int maxCanAddItem)
    {
        // Counting down from 0 wraps to maxCanAddItem, so with a limit of 2 the counts run 1, 0,
        // 2.
        _selectNumber--;
        if (_selectNumber < 0)
        {
            _selectNumber = maxCanAddItem;
        }
        SetSelectNumber(_selectNumber);
    }
}

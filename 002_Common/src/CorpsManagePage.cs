/*
 * Officer management page for the league. Show fetches the applicant list through the controller,
 * then Initial fills in the leader name, applicant count, button states and public message.
 * InitialItemRow turns the league's officers into a flat TotalManagerDatas list of slots:
 * secondary leader, then advanced, then basic. Each slot holds a member where there is one and an
 * empty slot of that position otherwise. The InfiniteLayoutGroup draws these slots through
 * SetRowData, and a click on a slot or the leader button opens PositionMSG. OnHideBaseMsg reloads
 * everything when a message panel closes while this page is visible.
 */
using Common;
using static Common.Data.Datas;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CorpsManagePage : MonoBehaviour, ICorpsPage
{
    public CheckPositionMsg PositionMSG;
    public CheckRequestMsg CheckMSG;
    public CorpsControl _corpsControler;
    public CorpsInputMsgPanel _corpsInputMsgPanel;

    public InfiniteLayoutGroup InfiniteGroup;

    public CorpsPositionItemRow[] ItemRow;

    public Text _txLeaderName;
    //編輯留言區段
    public Button _editBtn;
    public Button _upgradeBtn;
    public Button _checkApplingBtn;
    public Button _changeLeaderBtn;
    public Text Message;
    //管理區段
    List<CorpsPositionItemStruct> TotalManagerDatas;

    public Text _txtApplyAmount;
    public Text _txtUpgradeAmount;

    //擁有職位上限
    private int[] LimitPositionAmount = new int[3];

    /// <summary>
    /// show
    /// </summary>
    public void Show()
    {
        CoroutineEx.StartCoroutine(GetApplingLIst());        
    }

    private IEnumerator GetApplingLIst()
    {
        // Slots are built from local data before the fetch. Initial then uses the applicant list
        // the fetch returns.
        InitialItemRow();
        yield return CoroutineEx.StartCoroutine(CorpsControler.GetProgressMemberListFromServer(Common.Data.Datas.CorpsData.OwnDatas.OwnLeagueStruct.LID, LeagueProgress_Action_Type.Action_Apply));
        Initial();
        this.gameObject.SetActive(true);
    }

    /// <summary>
    /// 初始化
    /// </summary>
    private void Initial()
    {
        _txLeaderName.text = Common.Data.Datas.CorpsData.OwnDatas.OwnLeagueStruct.LeaderName;

        // With zero applicants, the button that opens the applicant list is disabled.
        int nApplyCount = Common.Data.Datas.CorpsData.OwnDatas.OwnLeagueStruct.ProgressListMapToArray().Length;
        _txtApplyAmount.text = Common.Settings.SBSettings.CorpsDefinition[70048].StrName.ExCombineString(nApplyCount.ToString());
        _checkApplingBtn.interactable = nApplyCount == 0 ? false: true;
        _editBtn.gameObject.SetActive(Common.Data.Datas.CorpsData.OwnDatas.OwnMemberStruct.CanPost);
        UpdateUpfradeBtn();
        // Disables the Button component itself, rather than setting interactable, for anyone who
        // is not the leader.
        _changeLeaderBtn.enabled = Common.Data.Datas.CorpsData.OwnDatas.OwnMemberStruct.Position == MemberStruct.POSITION_LEADER;
        Message.text = Common.Data.Datas.CorpsData.OwnDatas.OwnLeagueStruct.PublicMessage;
    }

    /// <summary>
    /// 點擊開啟申請狀況
    /// </summary>
    public void CheckApplyMsgUIClick()
    {
        CheckMSG.EditEnterTxt(Common.Settings.SBSettings.CorpsDefinition[70052].StrName);
        CheckMSG.Show(Common.Data.Datas.CorpsData.OwnDatas.OwnLeagueStruct.LID, 0);
    }

    /// <summary>
    /// 點擊聯盟升級按鈕
    /// </summary>
    public void UpgradeMsgUIClick()
    {
        int nLV = Common.Data.Datas.CorpsData.OwnDatas.OwnLeagueStruct.LV;       
        // At or above the level cap in definition 9, an OK message is shown and no upgrade is
        // offered.
        if(nLV >= Common.Settings.SBSettings.CorpsDefinition[9].Value)
        {
            CommonMessage.createOkUI(Common.Settings.SBSettings.CorpsDefinition[70075].StrName, null);
            return;
        } 
        
        
        int nCost = Common.Data.Datas.CorpsData.OwnDatas.OwnLeagueStruct.UpgradeCost;
        // The prompt shows the current level, the next level and the formatted cost. Yes starts
        // UpgradeLV.
        CommonMessage.createYesNoUI(Common.Settings.SBSettings.CorpsDefinition[70049].StrName.ExCombineString(nLV.ToString(), (nLV+1).ToString(), NumberExtension.ExFormatNumberWithComma(nCost))
            , (x)=> { CoroutineEx.StartCoroutine(UpgradeLV()); }, null);
    
    }

    private IEnumerator UpgradeLV()
    {
        // After upgrading, the cost label and the slots are rebuilt, because both read the league
        // data again.
        yield return CoroutineEx.StartCoroutine(CorpsControler.UPLeague());
        UpdateUpfradeBtn();
        InitialItemRow();
    }

    private void InitialItemRow()
    {
        var LeagueData = Common.Data.Datas.CorpsData.OwnDatas.OwnLeagueStruct;

        var listLeaderSec = new List<MemberStruct>(Common.Data.Datas.CorpsData.OwnDatas.OwnLeagueStruct.GetManagerDataByPosition(MemberStruct.POSITION_LEADERSEC));
        var listMidLeader = new List<MemberStruct>(Common.Data.Datas.CorpsData.OwnDatas.OwnLeagueStruct.GetManagerDataByPosition(MemberStruct.POSITION_ADVANCED));
        var listLowLeader = new List<MemberStruct>(Common.Data.Datas.CorpsData.OwnDatas.OwnLeagueStruct.GetManagerDataByPosition(MemberStruct.POSITION_BASIC));

        List<MemberStruct>[] allManagerList = new List<MemberStruct>[] { listLeaderSec, listMidLeader, listLowLeader };
        LimitPositionAmount = new int[] { LeagueData.LeaderSecLimit, LeagueData.AdvancedLimit, LeagueData.BasicLimit };
        this.TotalManagerDatas = new List<CorpsPositionItemStruct>();
        int nIndex = 0;                
        // For example, limits {1,2,3} give slot 0 for secondary leader, slots 1–2 for advanced and
        // slots 3–5 for basic. With one advanced member, slot 2 is empty with position
        // POSITION_LEADERSEC+1. Members beyond a limit get no slot. The empty-slot position i +
        // POSITION_LEADERSEC expects the three position constants to be consecutive in this order.
        for (int i = 0; i < LimitPositionAmount.Length; ++i)
        {
            for (int j = 0; j < LimitPositionAmount[i]; ++j)
            {
                List<MemberStruct> listManager = allManagerList[i];

                if (j < listManager.Count)
                {
                    TotalManagerDatas.Add(new CorpsPositionItemStruct(nIndex, listManager[j]));
                }
                else
                {
                    TotalManagerDatas.Add(new CorpsPositionItemStruct(nIndex, i+ MemberStruct.POSITION_LEADERSEC));
                }
                ++nIndex;
            }                                             
        }


        // Sets the group's ChildCount to the new number of slots.
        UpdateItemFocus();
    }

    //資料設置
    public void SetRowData(int index, GameObject item)
    {
        // Ignores row requests that arrive before InitialItemRow has built the list.
        if (this.TotalManagerDatas == null) { return; }

        var data = TotalManagerDatas[index];
        // Writes the row index into the slot data before the card is reset.
        data.SetIndex(index);        
        item.GetComponent<CorpsPositionItemRow>().ResetCard(data);
    }
    
    public void PositionRowClick(int nIndex)
    {
        this.UpdateItemFocus();

        OpenMSG(TotalManagerDatas[nIndex]);        
    }

    private void OpenMSG(CorpsPositionItemStruct data)
    {
        PositionMSG.UpdateMsg(data);
        PositionMSG.EditEnterTxt(Common.Settings.SBSettings.CorpsDefinition[70051].StrName);
        // The panel is given the league id and the slot's position.
        PositionMSG.Show(Common.Data.Datas.CorpsData.OwnDatas.OwnLeagueStruct.LID, data.Position);
    }
    //選取中
    public void UpdateItemFocus()
    {
        InfiniteGroup.ChildCount = this.TotalManagerDatas.Count;
    }

    private void UpdateUpfradeBtn()
    {
        _txtUpgradeAmount.text = Common.Settings.SBSettings.CorpsDefinition[70047].StrName.ExCombineString
            (NumberExtension.ExFormatNumberWithComma(Common.Data.Datas.CorpsData.OwnDatas.OwnLeagueStruct.UpgradeCost));
        // A cost equal to the funds counts as affordable. The label colour shows affordability
        // even when the player lacks CanUpgrade.
        bool bAchieve = Common.Data.Datas.CorpsData.OwnDatas.OwnLeagueStruct.UpgradeCost <= Common.Data.Datas.CorpsData.OwnDatas.OwnLeagueStruct.LeagueMoney;
        if (Common.Data.Datas.CorpsData.OwnDatas.OwnMemberStruct.CanUpgrade)
        {            
            _upgradeBtn.interactable = bAchieve;
        }
        else
        {
            _upgradeBtn.interactable = false;
            
        }
        _txtUpgradeAmount.color = bAchieve ? ColorEx.GetColorFromRGB(246, 186, 123) : ColorEx.GetColorFromRGB(230, 74, 74);
    }

    /// <summary>
    /// 完成留言核定
    /// </summary>
    public void FinishModifyMessage()
    {
        Message.text = Common.Data.Datas.CorpsData.OwnDatas.OwnLeagueStruct.PublicMessage;
    }

    /// <summary>
    /// 編輯聯盟留言
    /// </summary>
    public void ModifyMessageClick()
    {
        // Passes the current public message, definitions 42 and 41, the public input type and 1.
        _corpsInputMsgPanel.Show(Common.Data.Datas.CorpsData.OwnDatas.OwnLeagueStruct.PublicMessage
            , Common.Settings.SBSettings.CorpsDefinition[42].Value
            , Crops_Input_Type.Crops_Message_Public, 1, Common.Settings.SBSettings.CorpsDefinition[41].Value);
    }

    /// <summary>
    /// hide
    /// </summary>
    public void Hide()
    {
        this.gameObject.SetActive(false);
    }

    public void OnHideBaseMsg()
    {
        // No reload is done while the page is hidden.
        if (!this.gameObject.activeInHierarchy) { return; }
        CoroutineEx.StartCoroutine(GetApplingLIst());
    }

    public Corps_League_Page_Type PageType { get { return Corps_League_Page_Type.Type_Manage; } }

    public CorpsControl CorpsControler { get { return _corpsControler; } }

    public bool ShowTeachIcon { get { return false; } }

    public void OnClickLeaderBtn()
    {
        var data = new Engine.Message.MessageData(MID.MessageYesNo, Common.Settings.SBSettings.CorpsDefinition[3504].StrName);
        data.AddCallback(MessageEventType.ENTER, (x) => 
        {
            // Confirming opens the position panel for slot 0 with the player's own member data.
            this.OpenMSG(new CorpsPositionItemStruct(0, Common.Data.Datas.CorpsData.OwnDatas.OwnMemberStruct));
        });
        Engine.Message.MessageManager.AddMessage(data);
    }
}

/*
 * Shows the player's own league details from CorpsData.OwnDatas: name, member count against the
 * limit, level, funds, start date and private message. Show refills every field each time the page
 * opens. Leader-dependent controls are set in UpdateLeaderInfo. The leave button asks for
 * confirmation and then runs the controller's dismiss coroutine for a leader or its leave
 * coroutine for any other member. Message edits go through the shared input panel, and
 * FinishModifyMessage reloads the text afterwards.
 */
using UnityEngine;
using UnityEngine.UI;
public class CorpsLeaguePage : MonoBehaviour, ICorpsPage
{

    //init
    public CorpsControl _corpsControler;
    public Text _txtLeagueName;
    public Text _txtLeaderName;
    public Text _txtAmount;
    public Text _txtLV;
    public Text _txtLeagueMoney;    
    public Text _txtStartDate;
    public Text _txtLeaveLeague;
    public Text Message;
    public Button _editBtn;
    public Button _btnLeaveLeague;
    public Button _btnForceLeaderLeave;

    public KickOutLeader _KickOutLeader;
    public CorpsInputMsgPanel _corpsInputMsgPanel;
    private bool IsOverSentence {get; set;}

    /// <summary>
    /// show
    /// </summary>
    public void Show()
    {
        InitialUI();
        this.gameObject.SetActive(true);
    }
    /// <summary>
    /// 初始化UI
    /// </summary>
    private void InitialUI()
    {
        _txtLeagueName.text = Common.Data.Datas.CorpsData.OwnDatas.OwnLeagueStruct.Name;
        // Shows the count and the limit, for example "12/30".
        _txtAmount.text = Common.Data.Datas.CorpsData.OwnDatas.OwnLeagueStruct.MemberAmount.ToString()
            + "/" + Common.Data.Datas.CorpsData.OwnDatas.OwnLeagueStruct.MemberLimit.ToString();
        _txtLV.text = "Lv." + Common.Data.Datas.CorpsData.OwnDatas.OwnLeagueStruct.LV.ToString();
        // Funds are formatted with thousands separators.
        _txtLeagueMoney.text = NumberExtension.ExFormatNumberWithComma(Common.Data.Datas.CorpsData.OwnDatas.OwnLeagueStruct.LeagueMoney);                
        _txtStartDate.text = Common.Data.Datas.CorpsData.OwnDatas.OwnLeagueStruct.StartDate;
        Message.text = Common.Data.Datas.CorpsData.OwnDatas.OwnLeagueStruct.PrivateMessage;
        UpdateLeaderInfo();
    }

    /// <summary>
    /// 點擊編輯個人訊息按鈕
    /// </summary>
    public void ModifyMessageClick()
    {
        // Passes the current private message, definitions 40 and 39, the private input type and 2.
        // The public editor in CorpsManagePage passes definitions 42 and 41 and 1 instead.
        _corpsInputMsgPanel.Show(Common.Data.Datas.CorpsData.OwnDatas.OwnLeagueStruct.PrivateMessage
           , Common.Settings.SBSettings.CorpsDefinition[40].Value
            , Crops_Input_Type.Crops_Message_Private, 2, Common.Settings.SBSettings.CorpsDefinition[39].Value);
    }
    
    public void UpdateLeaderInfo()
    {
        this._txtLeaderName.text = Common.Data.Datas.CorpsData.OwnDatas.OwnLeagueStruct.LeaderName;

        bool bLeader = Common.Data.Datas.CorpsData.OwnDatas.OwnMemberStruct.Position == MemberStruct.POSITION_LEADER;
        // Visibility follows CanPostPrivate while interactability follows CanPost, so the button
        // works only when both are true.
        _editBtn.transform.gameObject.SetActive(Common.Data.Datas.CorpsData.OwnDatas.OwnMemberStruct.CanPostPrivate);

        // Leaders and other members get different labels for the leave button.
        _txtLeaveLeague.text = bLeader ? Common.Settings.SBSettings.CorpsDefinition[70064].StrName : Common.Settings.SBSettings.CorpsDefinition[70065].StrName;

        // Only non-leaders can press the button that opens the KickOutLeader panel.
        _btnForceLeaderLeave.interactable = bLeader? false: true;
        _editBtn.interactable = Common.Data.Datas.CorpsData.OwnDatas.OwnMemberStruct.CanPost;

        // Also refreshes the left panel's manager button, so a change of position shows up in both
        // places.
        CorpsControler._leagueController._leftPanel.UpdateManagerBtn();
	}

    /// <summary>
    /// 完成留言核定
    /// </summary>
    public void FinishModifyMessage()
    {
        Message.text = Common.Data.Datas.CorpsData.OwnDatas.OwnLeagueStruct.PrivateMessage;
    }

    /// <summary>
    /// 離開聯盟
    /// </summary>
    public void LeaveLeagueClick()
    {
        if (Common.Data.Datas.CorpsData.OwnDatas.OwnMemberStruct.Position == MemberStruct.POSITION_LEADER)
        {
            CommonMessage.createYesNoUI(Common.Settings.SBSettings.CorpsDefinition[70057].StrName, 
                (x)=> { CoroutineEx.StartCoroutine(CorpsControler.DismissLeague()); }, null);            
        }
        else
        {
            // The member's confirmation text is combined with the value of definition 6.
            CommonMessage.createYesNoUI(Common.Settings.SBSettings.CorpsDefinition[70056].StrName.ExCombineString(Common.Settings.SBSettings.CorpsDefinition[6].Value.ToString())
                , (x) => { CoroutineEx.StartCoroutine(CorpsControler.LeaveLeague()); }, null);            
        }
    }

    /// <summary>
    /// 強制會長離開聯盟
    /// </summary>
    public void ForceLeaderLeaveClick()
    {
        this._KickOutLeader.Show();
    }

    /// <summary>
    /// hide
    /// </summary>
    public void Hide()
    {
        this.gameObject.SetActive(false);
    }

    public Corps_League_Page_Type PageType { get { return Corps_League_Page_Type.Type_Info; } }

    public CorpsControl CorpsControler { get { return _corpsControler; } }

    public bool ShowTeachIcon { get { return false; } }
}

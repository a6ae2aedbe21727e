/*
 * Shows details of the league picked in the corps list and handles joining it. LID holds the
 * picked league, and LeagueStruct reads it back from the shared league map on each access, so both
 * the join button and the member popup reflect the cached data at that moment. Show updates the
 * fields before the join button, because the button state depends on the LID those fields set.
 * Joining sends a request and maps known status codes to messages, or leaves the league on status
 * 100.
 */
using System.Collections;
using Common.Data;
using Common.Settings;
using Engine.Net;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Corps lists left panel.
/// </summary>
public class CorpsListsLeftPanel : MonoBehaviour
{
    #region 公有變數

    [Comment("聯盟列表(彈跳視窗)", CommentType.Info)]
    public CheckMemberListMsg CheckMemberMsgUI;

    [Comment("聯盟名稱", CommentType.Info)]
    public Text LeagueName;

    [Comment("聯盟等級", CommentType.Info)]
    public Text LeagueLV;

    [Comment("團長名稱", CommentType.Info)]
    public Text LeaderName;

    [Comment("成員人數", CommentType.Info)]
    public Text MembereAmount;

    [Comment("放大鏡", CommentType.Info)]
    public Button CheckMemberBtn;

    [Comment("加入聯盟", CommentType.Info)]
    public Button JoinBtn;

    [Comment("聯盟對外公告", CommentType.Info)]
    public Text LeaguePublicMessage;

    [Comment("控制器", CommentType.Info)]
    public CorpsControl _corpsControl;

    #endregion

    #region 私有變數

    /// <summary>
    /// 聯盟Id
    /// </summary>
    /// <value>The L.</value>
    private int LID { get; set; }

    /// <summary>
    /// 目前聯盟訊息
    /// </summary>
    /// <value>The league.</value>
    private LeagueData LeagueStruct { get { return Datas.CorpsData.AllLeagueMap[LID]; } }
	/// <summary>
	/// Join button label; set by UpdateJoinBtnStatus and copied into the member popup so both show
	/// the same wording.
	/// </summary>
	public Text _txtJoin;

    #endregion

	public void Show(LeagueData leagueStruct = null)
	{
		UpdateUI(leagueStruct);
		UpdateJoinBtnStatus();
		gameObject.SetActive(true);
	}

    /// <summary>
    /// Updates the UI.
    /// </summary>
    /// <param name="leagueStruct">League struct.</param>
    public void UpdateUI(LeagueData leagueStruct = null)
    {
        // A null league clears every field and resets LID to 0, which also makes
        // UpdateJoinBtnStatus disable the join button.
        if (leagueStruct == null)
        {
            InitialUI();
            return;
        }

        LID = leagueStruct.LID;
		LeagueName.text = leagueStruct.Name;
        LeagueLV.text = leagueStruct.LV.ToString();
        LeaderName.text = leagueStruct.LeaderName;
        MembereAmount.text = leagueStruct.MemberAmount.ToString();
        this.LeaguePublicMessage.text = leagueStruct.PublicMessage;
        CheckMemberBtn.interactable = true;

    }

    /// <summary>
    /// Initials the UI.
    /// </summary>
    private void InitialUI()
    {
        LeagueName.text = string.Empty;
        LeagueLV.text = string.Empty;
        LeaderName.text = string.Empty;
        MembereAmount.text = string.Empty;
        LeaguePublicMessage.text = string.Empty;
        CheckMemberBtn.interactable = false;
        LID =0;
    }

    /// <summary>
    /// Checks the member button event.
    /// </summary>
    public void CheckMember()
    {
        CoroutineEx.StartCoroutine(ShowMemberMsgUI());
    }

    private IEnumerator ShowMemberMsgUI()
    {
        if (LeagueStruct == null)
        {
            yield break;
        }

        // The loading mask covers the member-list fetch and is hidden only after the popup is
        // filled.
        NetLoadMaskObj.Instance.ShowBallMask();

        yield return CoroutineEx.StartCoroutine(_corpsControl.GetMemberListFromServers(LID));

        CheckMemberMsgUI.Show(LID, 0);
        // The popup's join button is enabled only when the league's status is MEMBER_NOT_YET.
        CheckMemberMsgUI.EnterBtnStatus((LeagueStruct.GetStatus() == Common.Data.CorpsData.MEMBER_TYPE.MEMBER_NOT_YET));
		CheckMemberMsgUI.EditEnterTxt(_txtJoin.text);//文字一致
        NetLoadMaskObj.Instance.HideMask();
    }

    public void SendJoinRequest()
    {
        CoroutineEx.StartCoroutine(JoinLeague(LID));
    }

    private void UpdateJoinBtnStatus()
    {
        // LID 0 means no league is shown. In this branch and the MEMBER_FINISHED branch the label
        // text is left as it was.
        if (0 == LID || null == LeagueStruct)
        {
            JoinBtn.interactable = false;
        }
        else if (LeagueStruct.GetStatus() == Common.Data.CorpsData.MEMBER_TYPE.MEMBER_PROGRESS)
        {
            _txtJoin.text = SBSettings.CorpsDefinition[70073].StrName;
            JoinBtn.interactable = false;
        }
        else if (Common.Data.CorpsData.MEMBER_TYPE.MEMBER_FINISHED == LeagueStruct.GetStatus())
        {
            DebugEx.LogWarning("球團加入狀態有誤");
            JoinBtn.interactable = false;
        }
        else
        {
            var nowAmount = LeagueStruct.MemberAmount;
            var limit = LeagueStruct.MemberLimit;

            // The league counts as full only when the member count equals the limit exactly; then
            // the label switches to the full text and the button is disabled.
            var result = (nowAmount == limit) ? true : false;
            _txtJoin.text = result ? SBSettings.CorpsDefinition[70066].StrName : SBSettings.CorpsDefinition[70053].StrName;
            JoinBtn.interactable = !result;
        }
    }

    private IEnumerator JoinLeague(int LID)
    {
        RID410Request req = new RID410Request(LID);
        yield return NetManager.Send(req);

        // A null result ends the request after logging, leaving the button and the cache
        // unchanged.
        if (req.Result == null)
        {
            DebugEx.LogError("rid410 is NULL");
            yield break;
        }

        DebugEx.Log("rid410:", req.Result);

        if (req.Status == 0)
        {
            // Marks the cached league's Status as 2 before refreshing the button, so
            // UpdateJoinBtnStatus reads the changed status.
            Datas.CorpsData.AllLeagueMap[LID].Status=2;
            CommonMessage.createOkUI(SBSettings.CorpsDefinition[70005].StrName, null);
            UpdateJoinBtnStatus();    
        }
        else if (req.Status == 14)
        {
            // "t" is a wait in seconds, split into hours and minutes, e.g. 5400 gives hour 1 and
            // min 30; leftover seconds are dropped.
            int time = req.Result["t"].IntValue;
            var min = (time / 60) % 60;
            var hour = time / 3600;
            CommonMessage.createOkUI(SBSettings.CorpsDefinition[70004].StrName.ExCombineString(hour, min), null);
        }
        else
        {
            // Each known failure code shows its own message; a status not listed here shows
            // nothing.
            if (req.Status == 11)
            {    
                 CommonMessage.createOkUI(SBSettings.CorpsDefinition[70001].StrName, null);
            }
            if (req.Status == 12)
            {    
                 CommonMessage.createOkUI(SBSettings.CorpsDefinition[70002].StrName, null);
            }
            if (req.Status == 13)
            {    
                 CommonMessage.createOkUI(SBSettings.CorpsDefinition[70003].StrName, null);
            }
            if (req.Status == 15)
            {    
                 CommonMessage.createOkUI(SBSettings.CorpsDefinition[70033].StrName, null);
            }
            if (req.Status == 16)
            {    
                 CommonMessage.createOkUI(SBSettings.CorpsDefinition[70005].StrName, null);
            }
            if (req.Status == 100)
            {    
                // Status 100 hands over to CorpsControl.OutOfLeague.
                CoroutineEx.StartCoroutine(_corpsControl.OutOfLeague());
            }
        }
    }

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}

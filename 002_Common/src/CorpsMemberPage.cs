/*
 * Shows the own corps' member list and keeps it current. Show and the refresh button both use
 * CheckIsCD to decide whether enough time has passed to refetch from the server. If it has, the
 * list is loaded and the cooldown time is recorded; if not, the refresh button shows a cooldown
 * notice while Show reuses cached data. The list size comes from the member count, and rows are
 * filled by index through CorpsMemberDetailRow. Firing a member updates the cached league and
 * clears the cooldowns so the next open reloads.
 */
using System.Collections;
using Common.Data;
using Common.Settings;
using Engine.Net;
using UnityEngine;

/// <summary>
/// Corpsmember page.
/// </summary>
public class CorpsMemberPage : MonoBehaviour, ICorpsPage
{
    /// <summary>
    /// The _corps control.
    /// </summary>
    public CorpsControl _corpsControler;
    public InfiniteLayoutGroup InfiniteGroup;


    public Corps_League_Page_Type PageType
    {
        get { return Corps_League_Page_Type.Type_Member; }
    }

    public CorpsControl CorpsControler
    {
        get { return _corpsControler; }
    }

    public bool ShowTeachIcon
    {
        get { return false; }
    }

    #region Implementation of ICorpsPage

    /// <summary>
    /// Show this instance.
    /// </summary>
    public void Show()
    {
        if (CheckIsCD(CorpsControl.MENU_BTN_CD)) //檢查要不要重讀封包
        {
            CoroutineEx.StartCoroutine(GetMembesAndShow(CorpsControl.MENU_BTN_CD));
        }
        else
        {
            InfiniteGroup.ChildCount = Datas.CorpsData.OwnDatas.OwnLeagueStruct.MemberAmount;
            gameObject.SetActive(true);
        }
    }
    
    //更新列表
    public void UpdateMemberItem()
    {
        InfiniteGroup.ChildCount = Datas.CorpsData.OwnDatas.OwnLeagueStruct.MemberAmount;
    }

    //從server重新拿成員列表
    public IEnumerator GetMembesAndShow(int CDType)
    {
        NetLoadMaskObj.Instance.ShowBallMask();
        yield return CoroutineEx.StartCoroutine(_corpsControler.GetMemberListFromServers(Datas.CorpsData.OwnDatas.OwnLeagueStruct.LID));
        // The cooldown time is recorded only after a fetch completes, and the manager button is
        // then refreshed from the newly loaded data.
        InfiniteGroup.ChildCount = Datas.CorpsData.OwnDatas.OwnLeagueStruct.MemberAmount;
        gameObject.SetActive(true);
        Datas.CorpsData.OwnDatas.SetCDTime(CDType);
        NetLoadMaskObj.Instance.HideMask();
        CorpsControler._leagueController._leftPanel.UpdateManagerBtn();
    }

    //點更新按鈕
    public void UpdateListClick()
    {
        if (CheckIsCD(CorpsControl.UPDATE_CD)) //檢查要不要重讀封包
        {
            CoroutineEx.StartCoroutine(GetMembesAndShow(CorpsControl.UPDATE_CD));
        }
        else
        {
            CorpsControler._leagueController.ShowCDMSG(Datas.CorpsData.OwnDatas.BtnUpdateCDTime);
        }
    }

    public bool CheckIsCD(int CDType)
    {
        // CDType is both the selector and the cooldown length in minutes: MENU_BTN_CD reads the
        // menu time, and any other value reads the refresh-button time.
        var CDTime = CDType == CorpsControl.MENU_BTN_CD
            ? Datas.CorpsData.OwnDatas.MainMenuCDTime
            : Datas.CorpsData.OwnDatas.BtnUpdateCDTime;

        System.DateTime NowTime = System.DateTime.Now;

        //判斷日子
        if (CDTime.Date != NowTime.Date)
        {
            return true;
        }

        // Minutes since midnight, with seconds ignored: last 10:50 and now 11:05 give 665 - 650 =
        // 15, which passes for a CDType of 15 or less.
        int nowIntTime = NowTime.Hour*60 + NowTime.Minute;
        int lastIntTime = CDTime.Hour*60 + CDTime.Minute;

        if (nowIntTime - lastIntTime >= CDType)
        {
            return true;
        }

        return false;
    }

    //解僱成員
    public IEnumerator FireRequest(string aid)
    {
        NetLoadMaskObj.Instance.ShowBallMask();
        var req = new RID407Request(RID407Request._nFireMember, aid);
        yield return NetManager.Send(req);

        if (req.Result == null)
        {
            DebugEx.LogError("rid407 is NULL");
            NetLoadMaskObj.Instance.HideMask();
            yield break;
        }

        DebugEx.Log("rid407:", req.Result);

        if (req.Status == 0)
        {
            if (req.Type == RID407Request._nFireMember)
            {
                //球團人數減１
                Datas.CorpsData.OwnDatas.OwnLeagueStruct.SetMemberAmount(Datas.CorpsData.OwnDatas.OwnLeagueStruct.MemberAmount - 1);

                //被解雇者
                var Befired = Datas.CorpsData.OwnDatas.OwnLeagueStruct.LeagueMap[aid];

                // The member struct is looked up from LeagueMap by aid before removal, so aid must
                // still be present there.
                Datas.CorpsData.OwnDatas.OwnLeagueStruct.RemoveMember(Befired);

                //歸零冷卻時間以便重整名單
                Datas.CorpsData.OwnDatas.MainMenuCDTime = new System.DateTime();
                Datas.CorpsData.JournalDatas.MainMenuCDTime = new System.DateTime();

                // Resizes the list to the reduced count set above.
                InfiniteGroup.ChildCount = Datas.CorpsData.OwnDatas.OwnLeagueStruct.MemberAmount;
            }
        }
        else
        {
            if (req.Status == 11)
            {
                CommonMessage.createOkUI(SBSettings.CorpsDefinition[70012].StrName, null);
            }
            if (req.Status == 12)
            {
                CommonMessage.createOkUI(SBSettings.CorpsDefinition[70001].StrName, null);
            }
            if (req.Status == 13)
            {
                CommonMessage.createOkUI(SBSettings.CorpsDefinition[70022].StrName, null);
            }
            if (req.Status == 100)
            {
                CoroutineEx.StartCoroutine(_corpsControler.OutOfLeague());

            }
        }
        // Reached on every non-null path, so the mask is hidden whether the request succeeded or
        // failed.
        NetLoadMaskObj.Instance.HideMask();
    }
    #endregion

	public void Hide ()
	{
		gameObject.SetActive(false);
	}

    public void SetRowData(int index, GameObject item)
    {
        // Each list row is filled from the sorted member at the same index.
        item.GetComponent<CorpsMemberDetailRow>().SetData(index);
    }
}

/*
 * Shows the member list of a league the player has not joined. Show does nothing once the player
 * belongs to a league. Otherwise it runs the base setup, resets the enter button and its label,
 * and after half a second loads the sorted members into the infinite list. The list's rows are
 * then filled through SetRowData.
 */
using System.Collections;
using static Common.Data.Datas;
using Common.Settings;
using UnityEngine;

public class CheckMemberListMsg : CheckBaseMsg
{
    protected override int ModeType
    {
        get
        {
            return MODE_UI_PLAYER_LISTING;
        }
    }

    public override void EnterClick()
    {
        // LID 0 means no league is chosen, so no join request is sent and the popup stays open.
        if (LID == 0)
        {
            return;
        }
        _corpsControler._listsController._leftPanel.SendJoinRequest();
        Hide();
    }

    public override void Show(int lID, int positionType = 0)
    {
        if (CorpsData.DoesJoin)
        {
            return;
        }
        base.Show(lID, positionType);
        CoroutineEx.StartCoroutine(ShowListInfo());
        // Runs after base.Show and overrides its interactable rule with amount < limit, so a count
        // above the limit also disables enter.
        UpdateBtnStatus();
    }

    public void UpdateBtnStatus()
    {
        int memberAmount = CorpsData.AllLeagueMap[LID].MemberAmount;
        int memberLimit = CorpsData.AllLeagueMap[LID].MemberLimit;
        _btnEnter.interactable = memberAmount < memberLimit;
        // For a pending application the label becomes the fixed literal and the method returns,
        // keeping the interactable state set above.
        if (CorpsData.AllLeagueMap[LID].GetStatus() == Common.Data.CorpsData.MEMBER_TYPE.MEMBER_PROGRESS)
        {
            EditEnterTxt("審核中");
            return;
        }
        // Otherwise the label is one of two definition-table texts, chosen by whether the league
        // still has room.
        string msg = ((memberAmount < memberLimit) ? SBSettings.CorpsDefinition[70053].StrName : SBSettings.CorpsDefinition[70066].StrName);
        EditEnterTxt(msg);
    }

    public IEnumerator ShowListInfo()
    {
        yield return new WaitForSeconds(0.5f);
        UpdateMemberList();
    }

    protected override void UpdateMemberList()
    {
        // ShowMemberList has to be filled before ChildCount changes, because SetRowData indexes it
        // with each row index.
        ShowMemberList = (CorpsData.DoesJoin ? CorpsData.OwnDatas.OwnLeagueStruct.GetSortOutLeagueMapByPosition().ToArray() : CorpsData.AllLeagueMap[LID].GetSortOutLeagueMapByPosition().ToArray());
        InfiniteGroup.ChildCount = ShowMemberList.Length;
    }

    public override void SetRowData(int index, GameObject item)
    {
        base.SetRowData(index, item);
        item.GetComponent<CorpsMemberRow>().UpdateCorpsMemeberRow(ShowMemberList[index], CorpsMemberRow.ShowType.POSITION);
    }
}

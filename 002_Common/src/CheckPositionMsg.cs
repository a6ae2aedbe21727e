/*
 * Popup for one officer slot of the player's league. UpdateMsg binds the slot to MStruct, and Show
 * opens the panel and builds a filtered member list half a second later. Picking a row enables
 * confirm, and EnterClick then sends RID407 requests that either hand over leadership or clear the
 * slot and offer it to the picked member. On success each request patches the cached league data;
 * on failure it shows a fixed message chosen by status code, and status 100 also starts
 * OutOfLeague.
 */
using Common.Data;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Engine;
using Common.Settings;
using DG.Tweening;
using Engine.Net;
using Engine.Utility;

public class CheckPositionMsg : CheckBaseMsg
{
    public Button TakeOffPositionBtn;
    public Text TxtPosition;
    public Text TxtName;
  

    protected override int ModeType 
    {
        get{return MODE_UI_APPOINT_POSITION;}

    }

    /// <summary>
    /// The slot being edited; set by UpdateMsg and cleared with Reset after a successful take-off.
    /// </summary>
    CorpsPositionItemStruct MStruct {
        get;
        set;
    }
    /// <summary>
    /// The leader slot lists only members returned by FillterCanBeCommander; every other slot lists
    /// members not holding PositionType, with the current user's id passed in. ChildCount is kept
    /// equal to the array length because SetRowData indexes ShowMemberList directly.
    /// </summary>
    protected override void UpdateMemberList()
    {
        if (PositionType == MemberStruct.POSITION_LEADER) {
            ShowMemberList = Datas.CorpsData.OwnDatas.OwnLeagueStruct.FillterCanBeCommander();
        } else {
            ShowMemberList = Datas.CorpsData.OwnDatas.OwnLeagueStruct.FillterExceptPosition(PositionType,Datas.UserData.Id);
        }

        InfiniteGroup.ChildCount = ShowMemberList.Length;

    }

   
    public void TakeOffPositionClick ()
    {
        if(null==MStruct)
            return;
        // Removes the holder of this slot, MStruct.AID.
        CoroutineEx.StartCoroutine(TakeOffRequest(MStruct.AID));
        
    }
    /// <summary>
    /// Does nothing when LID is 0, and it relies on UpdateMsg having set MStruct. The leader slot
    /// uses the one-argument leader switch; any other slot uses the overload that first takes the
    /// current holder off.
    /// </summary>
    public override void EnterClick ()
    {
       
        if(LID==0)
            return;
        
        if(MStruct.Position==MemberStruct.POSITION_LEADER)
        {
            CoroutineEx.StartCoroutine(SwitchRequest(CurrentMsgAID));
        } else {
            CoroutineEx.StartCoroutine(SwitchRequest(CurrentMsgAID,MStruct.Position));
        }
       
    }

    public override void Show(int lID,int positionType = 0)
    {
        PositionType = positionType;
        // MStruct must already be bound by UpdateMsg, because its AID seeds the shared selection.
        Datas.CorpsData.CurrentMsgAID = MStruct.AID;
        base.Show(lID,positionType);
        CoroutineEx.StartCoroutine(ShowListInfo());
        // Confirm stays off until a row click reaches SendCLickCorpsMemberRow.
        EnterBtnStatus(false);
    }
    public void SendCLickCorpsMemberRow() {
        EnterBtnStatus(true);
    }
    /// <summary>
    /// The list is built half a second after Show; the base Show does not build it.
    /// </summary>
    public IEnumerator ShowListInfo()
    {
        yield return new WaitForSeconds(0.5f);
         UpdateMemberList();
    }

    public void UpdateMsg(CorpsPositionItemStruct mStruct)
    {
        MStruct = mStruct;
        TxtName.text = mStruct.Name;
        // The take-off button appears only for a filled slot that is not the leader's. For
        // example, an empty officer slot or the leader slot hides it.
        TakeOffPositionBtn.gameObject.SetActive(mStruct.AID!=string.Empty&&mStruct.Position!=MemberStruct.POSITION_LEADER);
      
        TxtPosition.text = mStruct.PositionName;

       
    }

    /// <summary>
    /// On status 0 this resets the journal MainMenuCDTime to a default DateTime, swaps the leader
    /// in the cache from MStruct.AID to aid, sets the row index to -1, and waits for IntoCorp to
    /// finish.
    /// </summary>
    public IEnumerator SwitchRequest (string aid) // switch leader
    {
        RID407Request req;
        req = new RID407Request (RID407Request._nSwitchLeader, aid);
        yield return NetManager.Send (req);

        DebugEx.Log ("rid407:", req.Result);
        
        if (req.Status == 0) {
            Datas.CorpsData.JournalDatas.MainMenuCDTime = new System.DateTime();
            Datas.CorpsData.OwnDatas.OwnLeagueStruct.SetReplaceLeaderPosition(MStruct.AID, aid);
            Datas.CorpsData.ManageDatas.SetCurrRowIndex(-1);
            yield return CoroutineEx.StartCoroutine(_corpsControler.IntoCorp());
           
        } else {
            //Error Msg
            string error = string.Empty;
            
            if (req.Status == 11) {
                error = "權限錯誤";
            }
            if (req.Status == 12) {
                error = "操作錯誤";
            }
            if (req.Status == 13) {
                error = "該成員已不在軍團列表中";    
            }
           
            if (req.Status == 100) {
				error = "尚未加入聯盟";
                CoroutineEx.StartCoroutine(_corpsControler.OutOfLeague());
            }
            
            MainControl.ShowNetErrorMsg(error);
        }

        // Hide runs after both success and failure.
        Hide();

    }
    public IEnumerator SwitchRequest (string aid, int position)
    {
        // The current holder is removed first and the step is awaited. TakeOffRequest returns at
        // once for an empty slot, and the offer below is sent whatever the take-off status was.
        yield return StartCoroutine(TakeOffRequest(MStruct.AID));
            
        RID407Request req; 
        req = new RID407Request(RID407Request._nOfferPosition,position,aid);
        yield return NetManager.Send (req);
        
        DebugEx.Log ("rid407:", req.Result);
        
        if (req.Status == 0) {
            // After the cache update, UpdateOfficer(aid) gives aid the slot's Position and
            // rebuilds the list.
            Datas.CorpsData.OwnDatas.OwnLeagueStruct.SetReplacePostion(aid,position);
            Datas.CorpsData.JournalDatas.MainMenuCDTime = new System.DateTime();
            UpdateOfficer(aid);
        } else {
            //Error Msg
            string error = string.Empty;

            if (req.Status == 11) {
                error = "權限錯誤";
            }
            if (req.Status == 12) {
                error = "操作錯誤";
            }
            if (req.Status == 13) {
                error = "該成員已不在軍團列表中";    
            }
            // Status 14 is handled only in this offer request.
            if (req.Status == 14) {
                error = "該職位超過數量";
            }
			if (req.Status == 100) {
				error = "尚未加入聯盟";
                CoroutineEx.StartCoroutine(_corpsControler.OutOfLeague());
			}

            MainControl.ShowNetErrorMsg(error);
        }

        Hide();
    }
    public IEnumerator TakeOffRequest (string aid)
    {
        // A null or empty aid sends nothing, so an empty slot passes straight through.
        if(aid==null||aid==string.Empty)
            yield break;
        RID407Request req; 
        req = new RID407Request(RID407Request._nTakeOffPosition,aid);
        yield return NetManager.Send (req);
        
        DebugEx.Log ("rid407:", req.Result);
        
        if (req.Status == 0) {
            Datas.CorpsData.OwnDatas.OwnLeagueStruct.SetReplacePostion(aid,MemberStruct.POSITION_NON);
            Datas.CorpsData.JournalDatas.MainMenuCDTime = new System.DateTime();
            // Clears the shared selection, so the removed member is no longer the picked row.
            Datas.CorpsData.CurrentMsgAID = string.Empty;
            UpdateOfficer();
            // Reset comes after UpdateOfficer because UpdateOfficer still reads MStruct.AID to
            // blank the name and demote the holder.
            MStruct.Reset();
        } else {
            string error = string.Empty;
            
            if (req.Status == 11) {
                error = "權限錯誤";
            }
            if (req.Status == 12) {
                error = "操作錯誤";
            }
            if (req.Status == 13) {
                error = "該成員已不在軍團列表中";    
            }
            if (req.Status == 100) {
				error = "尚未加入聯盟";
                CoroutineEx.StartCoroutine(_corpsControler.OutOfLeague());
			}
            
            MainControl.ShowNetErrorMsg(error);
        }
    }
    /// <summary>
    /// Demotes the slot's holder to POSITION_NON if it is still in LeagueMap, blanking its name and
    /// hiding take-off. It then gives aid the slot's Position when aid is in LeagueMap, and always
    /// rebuilds the list at the end.
    /// </summary>
    void UpdateOfficer(string aid = "")
    {
        if (Datas.CorpsData.OwnDatas.OwnLeagueStruct.LeagueMap.ContainsKey(MStruct.AID))
        {
            TxtName.text = string.Empty;
            TakeOffPositionBtn.gameObject.SetActive(false);
            Datas.CorpsData.OwnDatas.OwnLeagueStruct.SetReplacePostion(MStruct.AID,MemberStruct.POSITION_NON);
        }


        if (Datas.CorpsData.OwnDatas.OwnLeagueStruct.LeagueMap.ContainsKey(aid))
        {
            Datas.CorpsData.OwnDatas.OwnLeagueStruct.SetReplacePostion(aid,MStruct.Position);
        }
        UpdateMemberList();
    }

    /// <summary>
    /// The base fills the generic row state first; then the row is bound to the same index of
    /// ShowMemberList in POSITION display.
    /// </summary>
    public override void SetRowData(int index, GameObject item)
    {
        base.SetRowData(index, item);
        item.GetComponent<CorpsMemberRow>().UpdateCorpsMemeberRow(ShowMemberList[index], CorpsMemberRow.ShowType.POSITION);
    }

    public void OnTips()
    {
    }
}

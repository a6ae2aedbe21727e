/*
 * Popup listing pending applicants to the player's league. Show sets whether confirm is usable
 * from the player's CanApply right and the member cap, then fills the list half a second later.
 * EnterClick accepts the selected applicant through a RID407 request. On success
 * AgreeRefuseRequest moves the applicant from the pending map into the members, refreshes the
 * counters here and on the manage page, and then either selects the next applicant or closes when
 * none remain.
 */
using Common.Data;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Engine;
using Common.Settings;
using Engine.Net;
using Engine.Utility;

public class CheckRequestMsg : CheckBaseMsg {
    public Button TipButton;

    protected override int ModeType {
        get { return MODE_UI_PROGRESS_MEMBER; }

    }

    protected override void UpdateMemberList ()
    {
        ShowMemberList = Datas.CorpsData.OwnDatas.OwnLeagueStruct.ProgressListMapToArray();
        InfiniteGroup.ChildCount = ShowMemberList.Length;
    }

    public override void EnterClick ()
    {
        
        // A selected applicant is required; an empty selection only logs.
        if ( CurrentMsgAID == null || CurrentMsgAID == string.Empty ) {
            DebugEx.Log ("尚未選取成員");
            return;
        }
        
        // Without the CanApply right a message is shown and nothing is sent. The success branch
        // below acts only when the request Type equals _nAddMember.
        if ( Datas.CorpsData.OwnDatas.OwnMemberStruct.CanApply )
            CoroutineEx.StartCoroutine (AgreeRefuseRequest (1, CurrentMsgAID));
        else {
            CommonMessage.createOkUI (SBSettings.CorpsDefinition [70012].StrName);
        }
    }

    public override void Show (int lID,int positionType = 0)
    {
        base.Show (lID,positionType);
        if ( !Datas.CorpsData.OwnDatas.OwnMemberStruct.CanApply ) {
            _btnEnter.interactable = false;
        } else {
            // Confirm is on only while MemberAmount is below MemberLimit; for example 29/30
            // enables it and 30/30 disables it.
            _btnEnter.interactable = ( Datas.CorpsData.OwnDatas.OwnLeagueStruct.MemberAmount < Datas.CorpsData.OwnDatas.OwnLeagueStruct.MemberLimit );
        }
        
        CoroutineEx.StartCoroutine (ShowListInfo ());
    }

    public IEnumerator ShowListInfo ()
    {

        yield return new WaitForSeconds (0.5f);
        UpdateMemberList ();


    }

    public IEnumerator AgreeRefuseRequest (int type, string aid)
    {
        RID407Request req;
        req = new RID407Request (type, aid);
        yield return NetManager.Send (req);
        // A null Result logs an error and stops, leaving the UI unchanged.
        if ( req.Result == null ) {
            DebugEx.LogError ("rid407 is NULL");
            yield break;
        }
        
        DebugEx.Log ("rid407:", req.Result);
        
        if ( req.Status == 0 ) {
            if ( req.Type == RID407Request._nAddMember ) {
                // The applicant must be read here, because SetDeleteMemberFromProgress below
                // removes it from the pending map.
                MemberStruct newMember = Datas.CorpsData.OwnDatas.OwnLeagueStruct.ProgressListMap [aid];
                CommonMessage.createOkUI (StringExtension.ExCombineString (SBSettings.CorpsDefinition [1201].StrName, new object[]{ newMember.Name }));
                // The new member count comes from reply field "c" rather than from a local
                // increment.
                int newAmount = req.Result ["c"].IntValue;
                Datas.CorpsData.OwnDatas.OwnLeagueStruct.SetMemberAmount (newAmount);
                newMember.SetPosition (MemberStruct.POSITION_NON);
                Datas.CorpsData.OwnDatas.OwnLeagueStruct.SetDeleteMemberFromProgress (aid);
                Datas.CorpsData.OwnDatas.OwnLeagueStruct.AddMember(newMember);
                Datas.CorpsData.OwnDatas.MainMenuCDTime = new System.DateTime();
                Datas.CorpsData.JournalDatas.MainMenuCDTime = new System.DateTime();
                int applyNumber = Datas.CorpsData.OwnDatas.OwnLeagueStruct.ProgressListMapToArray().Length;
                bool isMember = ( applyNumber > 0 ) ? true : false;
                _btnEnter.interactable = ( Datas.CorpsData.OwnDatas.OwnLeagueStruct.MemberAmount < Datas.CorpsData.OwnDatas.OwnLeagueStruct.MemberLimit );
                _corpsControler._leagueController._CorpsManagePage._txtApplyAmount.text = StringExtension.ExCombineString (SBSettings.CorpsDefinition [70048].StrName, new object[]{ applyNumber.ToString () });
                int amount = Datas.CorpsData.OwnDatas.OwnLeagueStruct.MemberAmount;
                int amountLimit = Datas.CorpsData.OwnDatas.OwnLeagueStruct.MemberLimit;
                // The text is blank when LID is 0; otherwise it reads amount/limit, such as
                // "12/30".
                _txtMember.text = ( LID == 0 ) ? string.Empty : ( amount.ToString () + "/" + amountLimit.ToString () );
                // This later assignment overrides the one above and disables confirm only when
                // amount equals the limit. For example, 30/30 disables confirm and colors the
                // count with a fixed RGB color.
                _btnEnter.interactable = ( amount != amountLimit );
                _txtMember.color = ( amount != amountLimit ) ? ( UnityEngine.Color.white ) : ( ColorEx.GetColorFromRGB (251, 51, 83) );
                
                // If applicants remain, the first one becomes the selection so confirm acts on it.
                // If none remain, the manage page's apply button is disabled and the popup closes.
                if ( isMember ) {
                    
                    Datas.CorpsData.CurrentMsgAID = Datas.CorpsData.OwnDatas.OwnLeagueStruct.ProgressListMapToArray () [0].AID;
                    UpdateMemberList ();
                } else {
                    _corpsControler._leagueController._CorpsManagePage._checkApplingBtn.interactable = false;
                    Hide ();
                }
            }
        } else if ( req.Status == 13 && req.Type == RID407Request._nAddMember ) {
            CommonMessage.createOkUI (SBSettings.CorpsDefinition [70022].StrName);
            Datas.CorpsData.OwnDatas.OwnLeagueStruct.SetDeleteMemberFromProgress (aid);
            int applyNumber = Datas.CorpsData.OwnDatas.OwnLeagueStruct.ProgressListMapToArray().Length;
            bool isMember = ( applyNumber > 0 ) ? true : false;
            _btnEnter.interactable = ( Datas.CorpsData.OwnDatas.OwnLeagueStruct.MemberAmount < Datas.CorpsData.OwnDatas.OwnLeagueStruct.MemberLimit );
            _corpsControler._leagueController._CorpsManagePage._txtApplyAmount.text = StringExtension.ExCombineString (SBSettings.CorpsDefinition [70048].StrName, new object[]{ applyNumber.ToString () });
            
            if ( isMember ) {
                Datas.CorpsData.CurrentMsgAID = Datas.CorpsData.OwnDatas.OwnLeagueStruct.ProgressListMapToArray () [0].AID;
                UpdateMemberList ();
            } else {
                _corpsControler._leagueController._CorpsManagePage._checkApplingBtn.interactable = false;
                Hide ();
            }
        } else {
            if ( req.Status == 11 ) {
                CommonMessage.createOkUI (SBSettings.CorpsDefinition [70012].StrName);
            }
            if ( req.Status == 12 ) {
                CommonMessage.createOkUI (SBSettings.CorpsDefinition [70001].StrName);
            }
            if ( req.Status == 14 ) {
                CommonMessage.createOkUI ("超過成員數量");
            }
            if (req.Status == 100) {
                CoroutineEx.StartCoroutine(_corpsControler.OutOfLeague());
            }
        }
    }
    public void OnTipsClick ()
    {
        TipManager.ShowTip (Tip.TipID.NormalTip, SBSettings.CorpsDefinition[70076].StrName, new Vector3 (-201, 330, 0)); 
    }
    /// <summary>
    /// The row is bound to ShowMemberList at the same index in ABILITY display, after the base
    /// fills the generic row state.
    /// </summary>
    public override void SetRowData (int index, UnityEngine.GameObject item)
    {
        base.SetRowData (index, item);
        item.GetComponent<CorpsMemberRow> ().UpdateCorpsMemeberRow (ShowMemberList [index], CorpsMemberRow.ShowType.ABILITY);
    }
}

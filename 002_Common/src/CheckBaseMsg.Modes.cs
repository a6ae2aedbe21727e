/*
 * Shared partial base for the league member-list popups. Each subclass picks a mode through
 * ModeType, and UpdateTitle uses that mode to fill the title, confirm-button and member-count
 * texts from the CorpsDefinition table.
 */
using UnityEngine;
using UnityEngine.UI;
using Engine;
using Common.Data;
using Common.Settings;
using Engine.Utility;
using Engine.Net;

public partial class CheckBaseMsg : MonoBehaviour{
    /// <summary>
    /// Mode ids that the switch in UpdateTitle matches on; each subclass returns one of them from
    /// ModeType.
    /// </summary>
    protected int MODE_UI_PROGRESS_MEMBER = 1;
    protected int MODE_UI_APPOINT_MEMBER = 2;
    protected int MODE_UI_APPOINT_POSITION = 3;

    public UIGridContainer ItemsPerPage;

    protected Text _txtTitle;
    protected Text _txtTip;
    protected GameObject CheckMsg;

    protected virtual int ModeType 
    {
        get{ return 1; }
    }
    /// <summary>
    /// Stores the clicked row's member AID as the shared selection in Datas.CorpsData, which the
    /// subclasses' confirm handlers later act on.
    /// </summary>
    public void CorpsMemberListRowClick(GameObject obj)
    {
        CorpsMemberRow corpsRowInfo = obj.GetComponent<CorpsMemberRow>();
        Datas.CorpsData.CurrentMsgAID = corpsRowInfo.Member.AID;
        DebugEx.Log(corpsRowInfo.Member.AID);
        DebugEx.Log(corpsRowInfo.Member.Name);
    }
    public virtual void SendCLickCorpsMemberRow() 
    {
       
    }


    public void UpdateTitle() 
    {
        switch (ModeType) {
            case 1:
               _txtTitle.text = SBSettings.CorpsDefinition[92].StrName;
               _txtEnter.text = SBSettings.CorpsDefinition[93].StrName;
               // Only mode 1 sets the member text, filling it with the pending applicant count
               // (the length of the progress list).
               _txtMember.text = StringExtension.ExCombineString(SBSettings.CorpsDefinition[71].StrName,new object[] { Datas.CorpsData.OwnDatas.OwnLeagueStruct.ProgressListMapToArray().Length.ToString() });
                break;
           case 2:
              _txtTitle.text = PositionController.ToString(PositionType);
              _txtEnter.text = SBSettings.CorpsDefinition[91].StrName;
              break;
           case 3:
                _txtTitle.text = SBSettings.CorpsDefinition[70060].StrName;
                _txtEnter.text = SBSettings.CorpsDefinition[80].StrName;
              break;
       }
    }
}

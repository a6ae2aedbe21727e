using Common.Model;
using DataProxy;
using OrangeFramework;
using UnityEngine;
using UnityEngine.UI;
using Engine;
using Common.Data;
using Common.Settings;
using Engine.Utility;
using WCLibs;
using P31RestKit;
using Engine.Net;

/// <summary>
/// Base for the guild member pop-ups. Subclasses pick the layout through ModeType, fill
/// ShowMemberList in UpdateMemberList and act on the confirm button in EnterClick.
/// </summary>
public class CheckBaseMsg : MonoBehaviour{
    protected int MODE_UI_PROGRESS_MEMBER = 1;
    protected int MODE_UI_APPOINT_MEMBER = 2;
    protected int MODE_UI_APPOINT_POSITION = 3;

    public UIGridContainer ItemsPerPage;
    public UIInfiniteList InfiniteGroup;

    protected Button _btnEnter;
    protected Text _txtEnter;
    protected Text _txtMember;
    protected Text _txtTitle;
    protected Text _txtTip;
    protected GameObject CheckMsg;
    protected MemberStruct[] ShowMemberList;

    public CorpsControl _corpsControler;


    public int LID {get; set;}
    public string CurrentMsgAID {get; set;}


    /// <summary>
    /// Selects the title layout in UpdateTitle: 1 is applicants, 2 is appoint member, 3 is appoint
    /// position. The base returns 1.
    /// </summary>
    protected virtual int ModeType 
    {
        get{ return 1; }
    }
    public int PositionType {
        get;
        set;
    }
    protected virtual void UpdateMemberList ()
    {
        
    }

    public virtual void EnterClick ()
    {
        
    }

    /// <summary>
    /// Only remembers the chosen row's AID; the confirm button acts on CurrentMsgAID later.
    /// </summary>
    public void CorpsMemberListRowClick(GameObject obj)
    {
        CorpsMemberRow corpsRowInfo = obj.GetComponent<CorpsMemberRow>();
        CurrentMsgAID = corpsRowInfo.CurrMemberStruct.AID;
        DebugEx.Log(corpsRowInfo.CurrMemberStruct.AID);
        DebugEx.Log(corpsRowInfo.CurrMemberStruct.Name);
    }
    /// <summary>
    /// PositionType is set before UpdateTitle because mode 2 builds its title from it.
    /// </summary>
    public virtual void Show (int lID, int positionType = 0)
    {
        PositionType = positionType;
        gameObject.SetActive(true);
        LID = lID;
        UpdateTitle();
        UpdateMemberList();

    }
    public void Hide ()
    {
        // Clears the position so a later Show without an argument does not keep the old one.
        PositionType = MemberStruct.POSITION_NON;
        gameObject.SetActive(false);
    }
    public virtual void SendCLickCorpsMemberRow() 
    {
       
    }


    public virtual void SetRowData (int index, GameObject item)
    {
        if (InfiniteGroup == null) {
            return;
        }
        
    }
    public void UpdateTitle() 
    {
        switch (ModeType) {
            case 1:
               _txtTitle.text = SBSettings.CorpsDefinition[92].StrName;
               _txtEnter.text = SBSettings.CorpsDefinition[93].StrName;
               // The member line shows how many applications are pending, not the member count.
               _txtMember.text = StringExtension.ExCombineString(SBSettings.CorpsDefinition[71].StrName,new object[] { PlayerDataManager.OwnDatas.OwnLeagueStruct.ProgressListMapToArray().Length.ToString() });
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
    public virtual void EnterBtnStatus(bool InteractableStatus) 
    {
        ((Selectable)_btnEnter).interactable = InteractableStatus;
    }
}

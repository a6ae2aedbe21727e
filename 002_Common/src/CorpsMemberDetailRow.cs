/*
 * Shows one member of the player's own corps, taken by index from the members sorted by donation.
 * The player's own record decides whether the message edit and fire buttons appear, and firing,
 * message editing and team viewing are passed to the page, the input panel and the main
 * controller.
 */
using Common.Data;
using Common.Players;
using Common.Settings;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Corps member detail row.
/// </summary>
public class CorpsMemberDetailRow : MonoBehaviour
{
	/// <summary>
	/// The _corps input message panel.
	/// </summary>
	public CorpsInputMsgPanel _corpsInputMsgPanel;

    public CorpsMemberPage MemberPage;

    public Text LV;

    public Text Position;

    public Text DonateDay;

    public Text DonateTotal;

    public Text Status;

    public Text Message;

    public RawImage picHead;

    public Button ModifyMessageBtn;

    public Button FireMemberBtn;

    private MemberStruct mStructs;

    Color Color_Normal = ColorEx.GetColorFromRGB(130, 205, 219);
    Color Color_Menager = ColorEx.GetColorFromRGB(245, 185, 41);
    Color Color_Time = ColorEx.GetColorFromRGB(245, 185, 41); 


    public string AID { get; private set; }

	/// <summary>
	/// Sets the data.
	/// </summary>
	/// <param name="nIndex">N index.</param>
	public void SetData(int nIndex)
	{
		// An index past the sorted list returns early, and the row keeps whatever it showed
		// before.
		if (nIndex >= Datas.CorpsData.OwnDatas.OwnLeagueStruct.GetSortOutLeagueMapByDonate().Count)
		{
			return;
		}

        mStructs = Datas.CorpsData.OwnDatas.OwnLeagueStruct.GetSortOutLeagueMapByDonate()[nIndex];
		AID = mStructs.AID;

        LV.text = "Lv." + mStructs.LV + " " + mStructs.Name;
        Position.text = mStructs.PositionName;
        // Members without a position use the normal color; any position uses the manager color.
        Position.color = mStructs.Position == MemberStruct.POSITION_NON?Color_Normal:Color_Menager;
        
        DonateDay.text =mStructs.DonateWeek.ToString();
        DonateTotal.text = mStructs.DonateTotal.ToString();
        Message.text = mStructs.Message;
        var player= new Common.Players.PlayerBase(mStructs.PID);
        player.AddPlayerImage(Common.Players.Enums.PlayerImageSize.MID, picHead);
        Status.text = mStructs.GetOnlineStatus();
        // Only the player's own row can edit its message.
        ModifyMessageBtn.gameObject.SetActive(mStructs.AID == Datas.UserData.Id);
        // Fire shows only when the row member's CanFire is strictly lower than the player's, so
        // equal ranks cannot fire each other.
        FireMemberBtn.gameObject.SetActive((mStructs.CanFire < Datas.CorpsData.OwnDatas.OwnMemberStruct.CanFire));
	}

	public void ModifyOwnMessageClick()
	{
		_corpsInputMsgPanel.Show(mStructs.Message, SBSettings.CorpsDefinition[44].Value, Crops_Input_Type.Member_Message, 3, SBSettings.CorpsDefinition[43].Value);
	}

	public void FireMember()
	{
		// AID stays null until SetData has run for this row.
		if (null == AID || AID == string.Empty)
		{
			return;
		}
		string strName = Datas.CorpsData.OwnDatas.OwnLeagueStruct.LeagueMap[AID].Name;

        // Firing runs only after the player confirms; the callback reads AID when it runs, so the
        // row's AID at that moment is sent.
        CommonMessage.createYesNoUI(SBSettings.CorpsDefinition[70072].StrName.ExCombineString(strName), (param) => 
        { 
            CoroutineEx.StartCoroutine(MemberPage.FireRequest(AID));
            return;
        }, null);
	}

    public void WatchTeamClick()
    {
        if (mStructs == null)
        {
            return;
        }
        CoroutineEx.StartCoroutine(MainControl.Instance.GetPlayerInfo(mStructs.AID));
    }
}

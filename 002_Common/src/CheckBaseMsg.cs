/*
 * Drives a popup that lists a league's members. Show fills the member count and the enter button,
 * reading the player's own league once joined and otherwise the league map entry for the given
 * LID. Subclasses override UpdateMemberList, EnterClick and SetRowData to load and draw the rows.
 * Hide clears the shared selected member ID and the LID, then tells ancestor objects the popup
 * closed. An LID of 0 means no league, which blanks the count text and skips per-row wiring.
 */
using static Common.Data.Datas;
using UnityEngine;
using UnityEngine.UI;

public partial class CheckBaseMsg : MonoBehaviour
{
	public CorpsControl _corpsControler;
	public InfiniteLayoutGroup InfiniteGroup;

	public Text _txtMember;
	public Button _btnCheckMember;

	public Button _btnEnter;
	public Button _btnClose;
	public Text _txtEnter;

	protected int MODE_UI_PLAYER_LISTING = 1;

	protected int PositionType { get; set; }

	protected MemberStruct[] ShowMemberList { get; set; }
	protected int LID { get; set; }

	private void OnEnable()
	{
		// Runs on every enable, so the draw order is reapplied each time the popup reopens.
		transform.ExSetHighestOrder();
	}

	public void EditEnterTxt(string msg)
	{
		if (_txtEnter != null)
		{
			_txtEnter.text = msg;
		}
	}
	protected string CurrentMsgAID
	{
		get
		{
			return CorpsData.CurrentMsgAID;
		}
	}
	protected virtual void UpdateMemberList() { }
	public virtual void EnterClick() { }
	public void CheckMemberDetail()
	{
		// Null and empty both mean no member is selected, so no player info request is started.
		if (CorpsData.CurrentMsgAID == string.Empty || CorpsData.CurrentMsgAID == null)
		{
			return;
		}
		CoroutineEx.StartCoroutine(MainControl.Instance.GetPlayerInfo(CorpsData.CurrentMsgAID));
	}
	public virtual void Show(int lID, int positionType = 0)
	{
		LID = lID;
		int num;
		int num2;
		// Once joined, the counts always come from the player's own league, whatever lID was
		// passed.
		if (CorpsData.DoesJoin)
		{
			num = CorpsData.OwnDatas.OwnLeagueStruct.MemberAmount;
			num2 = CorpsData.OwnDatas.OwnLeagueStruct.MemberLimit;
		}
		else
		{
			num = CorpsData.AllLeagueMap[LID].MemberAmount;
			num2 = CorpsData.AllLeagueMap[LID].MemberLimit;
		}
		// Example: 12 of 30 shows "12/30" in white with enter enabled, while 30 of 30 disables
		// enter and uses the custom color; only exact equality counts as full.
		_txtMember.text = ((LID != 0) ? (num + "/" + num2) : string.Empty);
		_btnEnter.interactable = num != num2;
		_txtMember.color = ((num != num2) ? Color.white : ColorEx.GetColorFromRGB(251, 51, 83));
		base.gameObject.SetActive(value: true);
	}
	public void EnterBtnStatus(bool bShow)
	{
		_btnEnter.interactable = bShow;
	}
	public void Hide()
	{
		// Resetting the shared ID makes CheckMemberDetail a no-op until another member is picked.
		CorpsData.CurrentMsgAID = null;
		LID = 0;
		InfiniteGroup.ChildCount = 0;
		base.gameObject.SetActive(value: false);
		// Any ancestor component that defines OnHideBaseMsg, such as CorpsControl's handler,
		// receives this after the popup is hidden.
		SendMessageUpwards("OnHideBaseMsg");
	}
	public virtual void SetRowData(int index, GameObject item)
	{
		Image componentInChildren = item.GetComponent<CorpsMemberRow>().GetComponentInChildren<Image>();
		if ((bool)componentInChildren)
		{
			// Even rows fill the image center and odd rows do not, which alternates the row
			// shading.
			componentInChildren.fillCenter = ((index % 2 == 0) ? true : false);
		}
		// Rows get their index, the LID and a refresh callback only for a real league; the
		// callback lets a row rerun the subclass's UpdateMemberList.
		if (LID != 0)
		{
			CorpsMemberRow component = item.GetComponent<CorpsMemberRow>();
			component.Index = index;
			component.LID = LID;
			component.SetCallBackForForceUpdatet(UpdateMemberList);
		}
	}
}

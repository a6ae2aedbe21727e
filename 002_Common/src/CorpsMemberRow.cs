/*
 * Shows one member in a selectable corps member list. The chosen member's AID is shared through
 * Datas.CorpsData.CurrentMsgAID. A click stores it, runs the optional callback and notifies parent
 * objects, and each row shows its select icon only when its member matches.
 */
using System;
using Common.Data;
using UnityEngine;
using UnityEngine.UI;

public class CorpsMemberRow : MonoBehaviour
{
	public Text _txtName;
	public Text _txtLV;
	public Text _txtPosition;
    public GameObject SelectIcon;

	private System.Action _callBack;

    /// <summary>
    /// Gets or sets the index.
    /// </summary>
    /// <value>The index.</value>
    public int Index { get; set; }

    /// <summary>
    /// Gets or sets the L.
    /// </summary>
    /// <value>The L.</value>
    public int LID { get; set; }

    public enum ShowType
    {
        POSITION,
        ABILITY
    }


	/// <summary>
	/// Gets the member.
	/// </summary>
	/// <value>The member.</value>
	public MemberStruct Member { get; private set; }

	public void UpdateCorpsMemeberRow(MemberStruct member, ShowType type)
	{
		if (null == member)
		{
			return;
		}

		Member = member;

		// Runs before the icon update so that, when nothing is selected yet, the row with Index 0
		// selects its member and shows its icon.
		SetFirstFocus();
        UpdateSelectIcon(Member.AID);
        transform.localScale = new Vector2(1, 1);
		_txtName.text = Member.Name;
		_txtLV.text = Member.LV.ToString();

		if (type == ShowType.POSITION)
		{
			_txtPosition.text = Member.PositionName;
		}
		else if (type == ShowType.ABILITY)
		{
			_txtPosition.text = Member.Ability.ToString();
		}
	}

    private void UpdateSelectIcon(string aid)
    {
        var result = (aid == Datas.CorpsData.CurrentMsgAID) ? true : false;
        SelectIcon.SetActive(result);
    }

	public void SetCallBackForForceUpdatet(Action callBack)
	{
		_callBack = callBack;
	}

	public void ClickItemRow()
	{
		if (null == Member)
		{
			return;
		}

		Datas.CorpsData.CurrentMsgAID = Member.AID;

		if (null != _callBack)
		{
			_callBack();
		}

		// Parents without a SendCLickCorpsMemberRow method are skipped instead of raising an
		// error.
		SendMessageUpwards("SendCLickCorpsMemberRow", null, SendMessageOptions.DontRequireReceiver);
	}

	private void SetFirstFocus()
	{
		// Index must be set before UpdateCorpsMemeberRow for the first row to take focus.
		if (null == Datas.CorpsData.CurrentMsgAID)
		{
			if (0 == Index && null != Member)
			{
				Datas.CorpsData.CurrentMsgAID = Member.AID;																		
			}
		}
	}
}

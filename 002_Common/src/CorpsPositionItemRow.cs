/*
 * Displays one corps position slot on the manage page. The slot's Position picks an icon, the
 * occupant's name or a grey placeholder is shown, and clicks are enabled only when the slot is
 * clickable. Clicking stores the row index in the shared manage data and tells the page.
 */
using Common.Data;
using Common.Settings;
using UnityEngine;
using UnityEngine.UI;

public class CorpsPositionItemRow : BaseObj<CorpsPositionItemStruct>
{
    public int Index { get; private set; }
    public int Position { get; private set; }
    public Sprite[] PositionTexture;
    public Image PositionIcon;
    public GameObject FocusIcon;
    public Text _txtName;
    public CorpsManagePage _pageControler;

    public void Initial()
    {
        _txtName.text = string.Empty;
    }

    protected override void InitialCardInfo()
    {
        if (Info == null)
        {
            return;
        }

        UpdateFocus();

        // Positions count from POSITION_LEADERSEC, so that position maps to sprite 0; out-of-range
        // results keep the current sprite.
        var posIndex = Info.Position - MemberStruct.POSITION_LEADERSEC;

        if (posIndex >= 0 && posIndex < PositionTexture.Length)
        {
            PositionIcon.sprite = PositionTexture[posIndex];
        }

        GetComponent<ButtonEx>().enabled = Info.IsClickable;
        if (Info.Name == string.Empty)
        {
            // An empty slot shows one placeholder when the player may appoint to it and another
            // when not.
            if (Info.IsClickable)
            {
                _txtName.text = "<color=#5A5A5A>" + SBSettings.CorpsDefinition[3501].StrName + "</color>";
            }
            else
            {
                _txtName.text = "<color=#5A5A5A>" + SBSettings.CorpsDefinition[3502].StrName + "</color>";
            }
        }
        else
        {
            _txtName.text =  Info.Name;
        }
    }

    public void UpdateFocus()
    {
        FocusIcon.SetActive((Info.Index == Datas.CorpsData.ManageDatas.CurrRowIndex));
    }

    public void FocusRowIten()
    {
        AudioManagerEx.Play(AudioID.Click1);
        Datas.CorpsData.ManageDatas.SetCurrRowIndex(Info.Index);
        _pageControler.PositionRowClick(Info.Index);
    }
}

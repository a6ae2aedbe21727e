/*
 * Confirm popup for forcing the league leader out. Show enables Yes only when the leader is
 * offline for at least the day count in CorpsDefinition[24], and OnEnter starts
 * ForceLeagueLeaderLeave and closes the popup.
 */
using Common.Settings;
using Engine;
using Engine.Utility;
using Common.Data;
using UnityEngine.UI;
using Engine.Net;

public class KickOutLeader : UnityEngine.MonoBehaviour {

	public Button _btnYes;
	public Button _btnNo;
	public Text _txtName;
	public Text _txtTip;

    public CorpsControl _corpsControler;
	
    public KickOutLeader()
    {
        
    }

	public void Show(){
        int maxDay = SBSettings.CorpsDefinition[24].Value;

		// Takes the first manager holding POSITION_LEADER, so that list must not be empty.
		MemberStruct ms =  Datas.CorpsData.OwnDatas.OwnLeagueStruct.GetManagerDataByPosition(MemberStruct.POSITION_LEADER) [0];
		if (ms.OnLine)
			_btnYes.interactable = false;
		else {
			// Offline seconds are rounded up to whole days through hours. For example, 90000 s is
			// 25 h, which is 1 day plus 1 h, so it counts as 2 days.
			int hour = ms.Time / 3600;
			int day = hour / 24;
			int restHour = hour % 24;
			if (restHour > 0)
				day += 1;

            int maxDayF = SBSettings.CorpsDefinition[24].Value;
            // Yes is also enabled when day is below the negated limit.
            if ( day >= maxDayF || day < -1 * maxDayF )
                _btnYes.interactable = true;
            else
                _btnYes.interactable = false;
		}

        _txtName.text = StringExtension.ExCombineString(SBSettings.CorpsDefinition[70054].StrName, new object[] { maxDay.ToString(), maxDay.ToString() });
		_txtTip.text = SBSettings.CorpsDefinition[70080].StrName;
		this.gameObject.SetActive (true);
	}
	public void OnEnter(){
        CoroutineEx.StartCoroutine(_corpsControler.ForceLeagueLeaderLeave());
        Hide();
	}

	public void Hide()
	{
	    this.gameObject.SetActive(false);
	}    
}

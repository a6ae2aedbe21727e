/*
 * Renders one corps journal entry. The action code picks a text template and decides which values
 * from the entry's JSON message fill it, and the timestamp becomes a formatted time label.
 */
using Common.Settings;
using Engine.Utility;
using UnityEngine;
using UnityEngine.UI;

public class CorpsJournalRow : MonoBehaviour
{
    public Text _txtTitle;

    public Text _txtTime;

    public void SetRowData(JournalStruct structs)
	{
		// Each action has its own template at 1000 plus the action code, e.g. action 4 reads
		// template 1004.
		int nKey = 1000 + structs.Act;
        string strMsg = string.Empty;
        Json jMsg = structs.MsgData;

        _txtTime.text = GetTimeMsg(structs.Time);
		switch (structs.Act)
		{
            case 1: //玩家解雇
            case 2: //玩家退出
            case 3:
                _txtTitle.text = SBSettings.CorpsDefinition[nKey].StrName.ExCombineString(jMsg[0].StringValue);
                break;
            case 4: //晉升
            case 5: //禪讓
				// jMsg[1] is an authority ID; its NameID gives the definition whose name fills the
				// second slot after the member name.
				int nDefID = SBSettings.CorpsAuthority[(int)jMsg[1]].NameID;
                strMsg = SBSettings.CorpsDefinition[nDefID].StrName;
                _txtTitle.text = SBSettings.CorpsDefinition[nKey].StrName.ExCombineString(jMsg[0].StringValue, strMsg);
				break;
            case 6: //點捐獻贊助
                _txtTitle.text = SBSettings.CorpsDefinition[nKey].StrName.ExCombineString(jMsg[1].IntValue.ToString());
				break;
            case 11://聯盟升級
                _txtTitle.text = SBSettings.CorpsDefinition[nKey].StrName.ExCombineString(jMsg[0].StringValue, jMsg[1].StringValue);
                break;
            default:
            	// Unknown actions only log a warning and leave the previous title text in place.
            	DebugEx.LogWarning("error  球團日記出現未知動作",structs.Act);
                break;
		}
    }

    private string GetTimeMsg(int nTime)
    {
        var strResult = string.Empty;
        var time = DateTimeEx.GetUTCByTimeStamp(nTime);
        var Ntime = System.DateTime.Now;

        string hour = time.Hour.ToString();
        string min = time.Minute.ToString();

        // Pads to two digits, e.g. 9:05 becomes "09:05"; month and day stay unpadded.
        hour = (time.Hour < 10) ? "0" + hour : hour;
        min = (time.Minute < 10) ? "0" + min : min;

        strResult = SBSettings.CorpsDefinition[1050].StrName.ExCombineString(time.Month + "/" + time.Day + " " + hour + ":" + min);

        return strResult;
    }

}

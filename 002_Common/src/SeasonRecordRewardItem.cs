/*
 * Shows one award row. SetData fills in the title, team name, player name and formatted value, and
 * it remembers the team id. ClearData blanks everything but the title and forgets the id.
 * WatchTeamInfo asks SeasonController for that team within the current record, and it does nothing
 * before SetData or after ClearData.
 */
using UnityEngine;
using UnityEngine.UI;

using HeavyDutyInspector;
using Common.Data;
using static Common.Data.SeasonData.RecordData;

public class SeasonRecordRewardItem : MonoBehaviour
{
    #region 顯示物件

    [Comment("獎勵抬頭")]
    public Text TxTitle;
    [Comment("玩家姓名")]
    public Text TxName;
    [Comment("球員姓名")]
    public Text TxPlayerName;
    [Comment("數值")]
    public Text TxValue;

    #endregion
    #region 介面 => UI

    private string _teamId;

    public void SetData(string title, RewardInfo data, string format)
    {        
        _teamId = data.TeamId;
        TxTitle.text = title;
        TxName.text = data.TeamName;
        TxPlayerName.text = data.PlayerName;
        // The format comes from the caller; an empty format gives the default text for the value.
        TxValue.text = data.Value.ToString(format);
    }

    public void ClearData(string title)
    {
        _teamId = null;
        TxTitle.text = title;
        TxName.text = string.Empty;
        TxPlayerName.text = string.Empty;
        TxValue.text = string.Empty;
    }

    #endregion

    #region 觀看他人隊伍

    public void WatchTeamInfo()
    {
        if (string.IsNullOrEmpty(this._teamId))
            return;

        StartCoroutine(SeasonController.RequestTeamInfo(Datas.SeasonData.CurrentRecord.Id, _teamId));
    }
    #endregion
}

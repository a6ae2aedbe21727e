/*
 * Schedule list for one team: RefreshUI stores the followed team, all teams and the game record
 * and sets one row per game. SetScheduleItemData then turns each game entry into row data.
 */
using Common.Data;
using HeavyDutyInspector;
using UnityEngine;
using Engine.Utility;

public class EliteRecordSchedulePage : BasePage
{
    [Comment("日程捲軸內容", CommentType.Info)]
    public InfiniteLayoutGroup ScheduleItemContent;

    /// <summary>
    /// Indexed by the game's type field; 0 maps to no label.
    /// </summary>
    static readonly string[] GAME_TYPE = new[] { string.Empty, "季賽", "季後賽第一輪", "季後賽第二輪", "季後賽總決賽" };

    SeasonTeamStruct _targetTeam;
    SeasonTeamStruct[] _teamDatas;
    Json _scheduleDatas;

    protected virtual void OnEnable()
    {
        ScheduleItemContent.GetComponentsInChildren<EliteRecordScheduleItem>().ForEach(row => row.Clear());
        ScheduleItemContent.ChildCount = 0;
    }

    public void SetScheduleItemData(int index, GameObject row)
    {
        // Entry layout: [0] game id, [1] type, [2] home won, [3] away team, [4] home team. Each
        // team part is a 1-based team index, wins, losses and score.
        var datas = _scheduleDatas[index];

        string gameId = datas[0].StringValue;
        int gameType = datas[1].IntValue;

        bool isHomeWin = datas[2].BoolValue;

        var awayTeamData = datas[3];
        int awayTeamIndex = awayTeamData[0].IntValue - 1;
        var awayTeam = _teamDatas[awayTeamIndex];
        int awayWinCount = awayTeamData[1].IntValue;
        int awayLoseCount = awayTeamData[2].IntValue;
        int awayScore = awayTeamData[3].IntValue;

        var homeTeamData = datas[4];
        int homeTeamIndex = homeTeamData[0].IntValue - 1;
        var homeTeam = _teamDatas[homeTeamIndex];
        int homeWinCount = homeTeamData[1].IntValue;
        int homeLoseCount = homeTeamData[2].IntValue;
        int homeScore = homeTeamData[3].IntValue;

        // Picks the winning side by isHomeWin, then checks it against the followed team with an
        // object comparison.
        bool isPlayerWin = (isHomeWin && (object)homeTeam == (object)_targetTeam) || (!isHomeWin && (object)awayTeam == (object)_targetTeam);

        row.GetComponent<EliteRecordScheduleItem>().SetData(gameId, GAME_TYPE[gameType], homeTeam, homeWinCount, homeLoseCount, homeScore, awayTeam, awayWinCount, awayLoseCount, awayScore, isHomeWin, isPlayerWin);
    }

    public virtual void RefreshUI(SeasonTeamStruct targetTeam, SeasonTeamStruct[] teamDatas, Json record)
    {
        _targetTeam = targetTeam;
        _teamDatas = teamDatas;
        _scheduleDatas = record;
        // One row per game in the record.
        ScheduleItemContent.ChildCount = record.Count;
    }
}

/*
 * Shows one schedule row: the game type, plus each side's rank name, team name, win-loss count and
 * score. OnEnable blanks every text and hides both flags. SetData then fills them, highlights the
 * side chosen by IsHome and stores the game and team ids. The Watch methods pass those ids to
 * SeasonController.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using HeavyDutyInspector;
using Common;
using Common.Data;
using Common.Settings;
using static Common.Data.SeasonData.RecordData;

public class SeasonRecordScheduleItem : BasePage
{
    #region 顯示內容

    [Comment("季賽類別")]
    public Text TxType;

    /// <summary>
    /// Holds the texts for one side; AwayInfo and HomeInfo each hold one and are cleared and filled
    /// alike.
    /// </summary>
    [Serializable]
    public class InfoGroup
    {
        [Comment("官階名稱")]
        public Text TxExpName;
        [Comment("玩家名稱")]
        public Text TxName;
        [Comment("勝敗數")]
        public Text TxWinLoseCount;
        [Comment("分數")]
        public Text TxScore;
    }

    [Background(ColorEnum.Black), ComplexHeader("客場資訊", Style.Box, Alignment.Left, ColorEnum.White, ColorEnum.Black)]
    public InfoGroup AwayInfo;

    [ComplexHeader("主場資訊", Style.Box, Alignment.Left, ColorEnum.White, ColorEnum.Black), Background(ColorEnum.Black)]
    public InfoGroup HomeInfo;

    [Comment("玩家勝利旗標")]
    public GameObject WinFlag;

    [Comment("玩家失敗旗標")]
    public GameObject LoseFlag;

    #endregion

    #region 資料

    private string _awayTeamId;
    private string _homeTeamId;
    private string _gameId;

    #endregion

    void OnEnable()
    {
        TxType.text = string.Empty;
        
        InfoGroup[] groups = { AwayInfo, HomeInfo };
        
        foreach (var group in groups)
        {
            group.TxExpName.text = string.Empty;
            group.TxName.text = string.Empty;            
            group.TxScore.text = string.Empty;
            group.TxWinLoseCount.text = string.Empty;
        }        
        WinFlag.SetActive(false);
        LoseFlag.SetActive(false);
    }

    #region SetData

    public void SetData(GameInfo data)
    {
        // 顯示賽程類型
        switch (data.GameType)
        {
            // GameType 1 is the regular season and 2 to 4 are playoff rounds. Any other value
            // leaves the text that OnEnable cleared.
            case 1:
                this.TxType.text = "季賽";   
                break;
            case 2:
                this.TxType.text = "季後賽第一輪";  
                break;
            case 3:
                this.TxType.text = "季後賽第二輪";  
                break;
            case 4:
                this.TxType.text = "季後賽總決賽";  
                break;
        }
        this._gameId = data.GameId;

        // 客場資訊
        AwayInfo.TxExpName.text = SBSettings.SeasonLevel.ExpToName(data.AwayTeam.Team.Exp);
        AwayInfo.TxName.text = data.AwayTeam.Team.Name;        
        // The format string uses slots {1} and {2}, and the win count and lose count are passed in
        // that order.
        AwayInfo.TxWinLoseCount.text = "{1}勝{2}敗".ExCombineString(data.AwayTeam.WinCount, data.AwayTeam.LoseCount);
        AwayInfo.TxScore.text = data.AwayTeam.Score.ToString();
        // When IsHome is true, the away score is gray (146,146,146) and the home score yellow
        // (254,204,31); otherwise the colors swap.
        AwayInfo.TxScore.color = data.IsHome ? ColorEx.GetColorFromRGB(146, 146, 146) : ColorEx.GetColorFromRGB(254, 204, 31);

        this._awayTeamId = data.AwayTeam.Team.Id;

        // 主場資訊
        HomeInfo.TxExpName.text = SBSettings.SeasonLevel.ExpToName(data.HomeTeam.Team.Exp);
        HomeInfo.TxName.text = data.HomeTeam.Team.Name;                
        HomeInfo.TxWinLoseCount.text = "{1}勝{2}敗".ExCombineString(data.HomeTeam.WinCount, data.HomeTeam.LoseCount);
        HomeInfo.TxScore.text = data.HomeTeam.Score.ToString();
        HomeInfo.TxScore.color = data.IsHome ? ColorEx.GetColorFromRGB(254, 204, 31) : ColorEx.GetColorFromRGB(146, 146, 146);
        
        this._homeTeamId = data.HomeTeam.Team.Id;

        // 顯示勝敗旗標
        WinFlag.SetActive(data.IsWin);
        LoseFlag.SetActive(!data.IsWin);
    }

    #endregion

    #region 向伺服器請求隊伍資料

    public void WatchAwayTeamInfo()
    {
        // The team ids stay empty until SetData, so clicks made before then do nothing.
        if (string.IsNullOrEmpty(this._awayTeamId))
            return;

        StartCoroutine(SeasonController.RequestTeamInfo(Datas.SeasonData.CurrentRecord.Id, this._awayTeamId));
    }
    public void WatchHomeTeamInfo()
    {
        if (string.IsNullOrEmpty(this._homeTeamId))
            return;

        StartCoroutine(SeasonController.RequestTeamInfo(Datas.SeasonData.CurrentRecord.Id, this._homeTeamId));
    }
    #endregion

    #region 向伺服器請求賽程資料

    public void WatchGame()
    {
        if (string.IsNullOrEmpty(this._gameId))
            return;

        // The game request needs only the game id, not the record id.
        StartCoroutine(SeasonController.RequestBattleData(this._gameId));
    }
    #endregion    
}

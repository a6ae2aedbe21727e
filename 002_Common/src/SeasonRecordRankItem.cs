/*
 * One standings row of the season record. OnEnable blanks every text and forgets the team, SetData
 * fills the texts from a TeamInfo and keeps its team id, and WatchTeamInfo requests that team's
 * details for the current season record. A row that was never filled has no team id, so
 * WatchTeamInfo does nothing for it.
 */
using UnityEngine;
using Common.Data ;

public class SeasonRecordRankItem : MonoBehaviour
{
	[HeavyDutyInspector.Comment("名次", HeavyDutyInspector.CommentType.Info)]
	public UnityEngine.UI.Text TxRank ;
	[HeavyDutyInspector.Comment("玩家姓名", HeavyDutyInspector.CommentType.Info)]
	public UnityEngine.UI.Text TxName ;
	[HeavyDutyInspector.Comment("勝場數", HeavyDutyInspector.CommentType.Info)]
	public UnityEngine.UI.Text TxWinCount ;
	[HeavyDutyInspector.Comment("敗場數", HeavyDutyInspector.CommentType.Info)]
	public UnityEngine.UI.Text TxLoseCount ;
	[HeavyDutyInspector.Comment("勝率", HeavyDutyInspector.CommentType.Info)]
	public UnityEngine.UI.Text TxWinRate ;
	[HeavyDutyInspector.Comment("勝差", HeavyDutyInspector.CommentType.Info)]
	public UnityEngine.UI.Text TxWinDiff ;
	[HeavyDutyInspector.Comment("總得分", HeavyDutyInspector.CommentType.Info)]
	public UnityEngine.UI.Text TxWinScore ;
	[HeavyDutyInspector.Comment("總失分", HeavyDutyInspector.CommentType.Info)]
	public UnityEngine.UI.Text TxLoseScore ;

	private string _teamId ;
	
	void OnEnable()
	{
		TxRank.text = string.Empty ;
		TxName.text = string.Empty ;
		TxWinCount.text = string.Empty ;
		TxLoseCount.text = string.Empty ;
		TxWinRate.text = string.Empty ;
		TxWinDiff.text = string.Empty ;
		TxWinScore.text = string.Empty ;
		TxLoseScore.text = string.Empty ;
		this._teamId = null ;
	}
	
	public void SetData(SeasonData.RecordData.TeamInfo data, int rank, int winDiff)
	{
		TxRank.text = rank.ToString() ;
		TxName.text = data.Team.Name ;
		TxWinCount.text = data.WinCount.ToString() ;
		TxLoseCount.text = data.LoseCount.ToString() ;
		// Win rate is wins over games played, to three decimals: 7 wins and 3 losses gives
		// "0.700"; with no games it shows "0.000" and skips the division by zero.
		TxWinRate.text = (data.WinCount+data.LoseCount) > 0 ? ((float)data.WinCount / (data.WinCount+data.LoseCount)).ToString("f3") : "0.000" ;
		// A negative difference shows "-"; the rank page passes -1 for the leading team.
		TxWinDiff.text = winDiff >= 0 ? winDiff.ToString() : "-" ;
		TxWinScore.text = data.WinScore.ToString() ;
		TxLoseScore.text = data.LoseScore.ToString() ;
		this._teamId = data.Team.Id ;
	}

	public void WatchTeamInfo()
	{
		if( string.IsNullOrEmpty(this._teamId) ) { return ; }
		this.StartCoroutine(SeasonController.RequestTeamInfo(Datas.SeasonData.CurrentRecord.Id, this._teamId)) ;
	}
}

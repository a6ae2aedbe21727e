/*
 * Displays one ranking line of rank, name and score; SetData shows "-" for any rank of zero or
 * below, which the left panel uses for the player's placeholder row, and ClearData blanks all
 * three.
 */
using UnityEngine;

public class SeasonRankingRow : MonoBehaviour
{
	[HeavyDutyInspector.Comment("排名", HeavyDutyInspector.CommentType.Info)]
	public UnityEngine.UI.Text TxRank ;
	[HeavyDutyInspector.Comment("玩家名稱", HeavyDutyInspector.CommentType.Info)]
	public UnityEngine.UI.Text TxName ;
	[HeavyDutyInspector.Comment("總積分", HeavyDutyInspector.CommentType.Info)]
	public UnityEngine.UI.Text TxScore ;
	
	public void SetData(int rank, string name, int score)
	{
		this.TxRank.text = rank > 0 ? rank.ToString() : "-" ;
		this.TxName.text = name ;
		this.TxScore.text = score.ToString() ;
	}

	public void ClearData()
	{
		this.TxRank.text = string.Empty ;
		this.TxName.text = string.Empty ;
		this.TxScore.text = string.Empty ;
	}
}

/*
 * Compact score panel showing the inning, both team names and scores, with the batting team
 * highlighted. SetInnings chooses that team and SetAttackScore writes only to it, so SetInnings
 * must run first.
 */
using Battle.Datas;

using HeavyDutyInspector;

using Engine.Utility;

using UnityEngine;
using UnityEngine.UI;

public class BattleSmallScoreboard : MonoBehaviour {

    #region Structs
    [System.Serializable]
    public class InfoData {
        [Comment("隊名", CommentType.Info)]
        public Text TxName;

        [Comment("分數控制器", CommentType.Info)]
        public BattleSmallScoreAC ScoreAC;

        public void Reset() {
            this.TxName.text = string.Empty;
            this.ScoreAC.SetScore(0);
        }
    }
    #endregion
    #region Inspector
    [Comment("局數", CommentType.Info)]
    public Text TxInnings;

    [Comment("客隊資訊", CommentType.Info)]
    public InfoData Away;

    [Comment("主隊資訊", CommentType.Info)]
    public InfoData Home;
    #endregion


    #region Callback

    InfoData _attackTeam;

    #endregion

    #region Function

    void Awake() {
        this.TxInnings.text = "1局上";
        this.Away.Reset();
        this.Home.Reset();
    }

    public void Init(TeamInfo away, TeamInfo home){
        this.Away.Reset();
        this.Home.Reset();

        this.Away.TxName.text = away.TeamName;
        this.Home.TxName.text = home.TeamName;
    }

    public void SetInnings(int inns, bool isUp) {
        this.TxInnings.text = "{1}局{2}".ExCombineString(inns, isUp ? "上" : "下");

        Away.ScoreAC.SetAttack(false);
        Home.ScoreAC.SetAttack(false);

        // The away side bats in the top half and the home side in the bottom. Both are cleared
        // before one is highlighted.
        _attackTeam = isUp ? Away : Home;
        _attackTeam.ScoreAC.SetAttack(true);
    }

    /// <summary>
    /// Takes the batting team's total, not the points just scored.
    /// </summary>
    public void SetAttackScore(int score) {
        _attackTeam.ScoreAC.SetScore(score);
    }
    #endregion
}

/*
 * Keeps the main scoreboard in step with play. Init names both teams and opens the top of the
 * first inning. InitInns marks the current half-inning and clears the outs. UpdateRHEO adds a
 * play's R, H and E to the batting side's cells, then passes the outs to the outs display and the
 * running R total to the small scoreboard. The current inning and half are held in _inns and
 * _isUp, which UpdateRHEO relies on.
 */
using Battle.Datas;

using Cyrevio.UI;

using static Common.Data.Datas;
using static Common.Data.BattleDatas;
using Common.Players;
using Common.Players.Enums;
using Common.Settings;
using Common.Settings.Tables;

using UnityEngine;
using UnityEngine.UI;

using System.Collections;

using HeavyDutyInspector;

using Engine.Utility;
using Engine.Datas;


[RequireComponent(typeof(Animator))]
public class BattleScoreboard : MonoBehaviour {

    #region Structs

    [System.Serializable]
    public class InfoData {
        [Comment("隊名", CommentType.Info)]
        public Text TxName;
        [Comment("每局分數", CommentType.Info)]
        public Text[] TxScores;
        [Comment("RHE分數", CommentType.Info)]
        public Text[] TxRHE;

        public void Reset() {
            TxName.text = string.Empty;
            ResetScore();
        }

        /// <summary>
        /// Unplayed innings stay blank while the totals start at 0, so an inning shows a number
        /// only once InitInns opens it.
        /// </summary>
        public void ResetScore() {
            foreach (var t in TxScores) {
                t.text = string.Empty;
            }

            foreach (var r in TxRHE) {
                r.text = "0";
            }
        }
    }

    #endregion

    #region Inspector
    [Comment("客場資訊", CommentType.Info)]
    public InfoData Away;


    [Comment("主場資訊", CommentType.Info)]
    public InfoData Home;

    [Comment("出局控制器", CommentType.Info)]
    public BattleOutsAC Outs;

    [Comment("小分數面板(右上角那個)", CommentType.Info)]
    public BattleSmallScoreboard SmallScoreboard;
    #endregion

    #region Callback
    int _inns;
    bool _isUp;
    #endregion

    #region Function
    void Awake() {
        this.ResetData();
    }

    public void ResetData() {
        this.Away.Reset();
        this.Home.Reset();

        this.Outs.ResetAnimator();
    }

    public void ShowOrHidePanel() {
        var anim = GetComponent<Animator>();
        anim.SetBool("show", !anim.GetBool("show")); 
    }

    public void Init(TeamInfo away, TeamInfo home) {
        this.ResetData();

        this.Away.TxName.text = away.TeamName;
        this.Home.TxName.text = home.TeamName;
        
        this.SmallScoreboard.Init(away, home);

        InitInns(1, true);
    }

    /// <summary>
    /// inns is 1-based, so inning 3 writes to TxScores[2]. The opened cell shows 0 even before
    /// anyone scores.
    /// </summary>
    public void InitInns(int inns, bool isUp) {
        _inns = inns;
        _isUp = isUp;

        var txS = isUp ? this.Away.TxScores[inns - 1] : this.Home.TxScores[inns - 1];
        txS.text = "0";

        this.Outs.ResetAnimator();

        this.SmallScoreboard.SetInnings(inns, isUp);
    }

    public IEnumerator UpdateRHEO(Cmd2348Data data) {

        //更新得分
        var score = data.Score;

        // Values below 1 leave the cells untouched. A blank or non-numeric inning cell counts as
        // 0. For example, with R = 1, an inning cell of 2 and a total of 5 become 3 and 6, and 6
        // goes to the small scoreboard.
        if (score.R > 0) {

            var txS = _isUp ? this.Away.TxScores[_inns - 1] : this.Home.TxScores[_inns - 1];

            int currentScore = 0;
            if (false == txS.text.ExIsNullOrEmpty()) {
                int.TryParse(txS.text, out currentScore);
            }
            txS.text = (currentScore + score.R).ToString();

            var txR = _isUp ? this.Away.TxRHE[0] : this.Home.TxRHE[0];

            int currentR = 0;
            int.TryParse(txR.text, out currentR);
            currentR += score.R;
            txR.text = currentR.ToString();

            this.SmallScoreboard.SetAttackScore(currentR);
        }

        if (score.H > 0) {
            var txH = _isUp ? this.Away.TxRHE[1] : this.Home.TxRHE[1];

            int currentH = 0;
            int.TryParse(txH.text, out currentH);
            txH.text = (currentH + score.H).ToString();
        }

        if (score.E > 0) {
            var txE = _isUp ? this.Away.TxRHE[2] : this.Home.TxRHE[2];

            int currentE = 0;
            int.TryParse(txE.text, out currentE);
            txE.text = (currentE + score.E).ToString();
        }

        //出局數
        if (score.O > 0) {
            this.Outs.SetOuts(score.O);
        }


        yield break;
    }
    #endregion
}

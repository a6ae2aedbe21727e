/*
 * Shows the player's final season result once the game status reaches the Rewards step. A
 * PlayoffRank of 5 selects the smaller panel with only season rank and win–loss record. Any other
 * value selects the larger panel, which also labels the playoff finish. Both panels are hidden
 * first so only one is visible after each Rewards status, and the status listener exists only
 * while the page is enabled.
 */
using static Common.Data.Datas;
using static Common.Data.SeasonData.GameData;
using Common.Players;
using Common.Settings;
using Engine.Settings;
using HeavyDutyInspector;
using System;
using UnityEngine;
using UnityEngine.UI;

public class SeasonGameResultPage : BasePage
{
    [ComplexHeader("1-8名", Style.Box), Background(ColorEnum.Black)]
    public Rank1_8Data Rank1_8;

    [ComplexHeader("9-16名", Style.Box), Background(ColorEnum.Black)]
    public Rank9_16Data Rank9_16;

    //--------------------------------------------------
    // 內部class
    //--------------------------------------------------
    [Serializable]
    public class Rank9_16Data
    {
        [Comment("面板")]
        public GameObject Panel;

        [Comment("季賽排名")]
        public Text TxRank;

        [Comment("戰績")]
        public Text TxWinLoseCount;
    }

    /// <summary>
    /// Adds a playoff label to the 9–16 panel fields, so both panels share the rank and record
    /// fields.
    /// </summary>
    [Serializable]
    public class Rank1_8Data : Rank9_16Data
    {
        [Comment("季後賽排名")]
        public Text TxPlayoffRank;
    }

    //-------------------------------------------------------------
    // 事件
    //-------------------------------------------------------------
    private void OnEnable()
    {
        SeasonData.Game.Status
            .AddListener(this, (StatusData s) =>
            {
                switch (s.Step)
                {
                    case StatusStep.Rewards:
                        // Both panels are hidden before choosing so a repeated Rewards status
                        // never leaves the other one showing.
                        Rank1_8.Panel.SetActive(false);
                        Rank9_16.Panel.SetActive(false);

                        // Rewards statuses are cast directly to Step6Data.
                        Step6Data step = (Step6Data)s;
                        // PlayoffRank 5 is treated as the 9–16 group; values 1 to 4 get labels in
                        // the switch below.
                        if (step.Me.PlayoffRank == 5)
                        {
                            Rank9_16.Panel.SetActive(true);
                            Rank9_16.TxRank.text = "{1}名".ExCombineString(step.Me.Rank);
                            Rank9_16.TxWinLoseCount.text = "{1}勝{2}敗".ExCombineString(step.Me.WinCount, step.Me.LoseCount);
                        }
                        else
                        {
                            Rank1_8.Panel.SetActive(true);
                            Rank1_8.TxRank.text = "{1}名".ExCombineString(step.Me.Rank);
                            Rank1_8.TxWinLoseCount.text = "{1}勝{2}敗".ExCombineString(step.Me.WinCount, step.Me.LoseCount);
                            // 1 is champion, 2 runner-up, 3 final four and 4 final eight; any
                            // other value leaves the label with its previous text.
                            switch (step.Me.PlayoffRank)
                            {
                                case 1:
                                    Rank1_8.TxPlayoffRank.text = "冠軍";
                                    break;
                                case 2:
                                    Rank1_8.TxPlayoffRank.text = "亞軍";
                                    break;
                                case 3:
                                    Rank1_8.TxPlayoffRank.text = "四強";
                                    break;
                                case 4:
                                    Rank1_8.TxPlayoffRank.text = "八強";
                                    break;
                            }
                        }
                        break;
                }
            });
    }

    private void OnDisable()
    {
        SeasonData.Game.Status.RemoveAllListeners(this);
    }
}

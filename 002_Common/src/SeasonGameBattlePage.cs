/*
 * Shows the player's standing during the regular season: rank and win–loss record, the next
 * opponent with a countdown, and a list of finished games. OnEnable subscribes to the shared
 * season game status. Each InGame status refills every widget and stores the season id, the next
 * team id and the per-row game ids. The WatchGame and WatchNextTeamInfo buttons later read those
 * stored ids. Update pushes the remaining seconds into a ValueObserver each frame, and the
 * observer's listener writes the countdown text; OnDisable removes both subscriptions registered
 * under this page.
 */
using Common.Data;
using static Common.Data.SeasonData.GameData;
using Common.Players;
using Common.Settings;
using Engine.Settings;
using HeavyDutyInspector;
using System;
using UnityEngine;
using UnityEngine.UI;

public class SeasonGameBattlePage : BasePage
{
    [ComplexHeader("玩家", Style.Box), Background(ColorEnum.Black)]
    public MeData Me;

    [ComplexHeader("下一場對手", Style.Box), Background(ColorEnum.Black)]
    public NextData Next;

    [Comment("新紀錄旗標")]
    public GameObject NewFlag;

    [ComplexHeader("記錄", Style.Box), Background(ColorEnum.Black)]
    public RecordData[] Record;

    //--------------------------------------------------
    // 內部class
    //--------------------------------------------------
    [Serializable]
    public class MeData
    {
        [Comment("目前排名")]
        public Text TxCurrentRanking;

        [Comment("勝敗場數")]
        public Text TxWinLoseCount;
    }

    [Serializable]
    public class NextData
    {
        [Comment("剩餘時間")]
        public Text TxTime;

        [Comment("對手名")]
        public Text TxName;

        [Comment("對手勝敗場數")]
        public Text TxWinLoseCount;
    }

    [Serializable]
    public class RecordData
    {
        [Comment("對手名")]
        public Text TxName;

        [Comment("比數")]
        public Text TxScore;

        [Comment("勝旗標")]
        public GameObject WinFlag;

        [Comment("敗旗標")]
        public GameObject LoseFlag;

        [Comment("觀看按鈕")]
        public GameObject BtnWatch;
    }
    /// <summary>
    /// Deadline on the Time.realtimeSinceStartup clock, taken from the status UpdateTime; the
    /// remaining time is this minus the current clock value.
    /// </summary>
    private float _endTime;
    /// <summary>
    /// Stays null unless the latest InGame status had an opponent, and WatchNextTeamInfo does
    /// nothing while it or _nextTeamId is null.
    /// </summary>
    private string _seasonId;
    private string _nextTeamId;
    private ValueObserver<float> _time = new ValueObserver<float>(0);
    /// <summary>
    /// Game id for each filled record row in row order, so a row's Watch button index maps straight
    /// to its game; set to null when the status carries no records.
    /// </summary>
    string[] _gameIds = new string[0];

    //-------------------------------------------------------------
    // 事件
    //-------------------------------------------------------------
    private void OnEnable()
    {
        // Only StatusStep.InGame is handled; statuses for other steps leave the page as it was.
        Datas.SeasonData.Game.Status.AddListener(this, (StatusData s) =>
        {
            switch (s.Step)
            {
                case StatusStep.InGame:
                    Step4Data data = s as Step4Data;

                    Me.TxCurrentRanking.text = data.Me.Rank.ToString();
                    Me.TxWinLoseCount.text = "{1}勝{2}敗".ExCombineString(data.Me.WinCount, data.Me.LoseCount);

                    // Opponent state is cleared first so a status without Fighting leaves no name,
                    // record or ids from an earlier status.
                    _nextTeamId = null;
                    _seasonId = null;
                    Next.TxName.text = string.Empty;
                    Next.TxWinLoseCount.text = string.Empty;
                    if (data.Fighting != null)
                    {
                        this._seasonId = data.Id;
                        this._nextTeamId = data.Fighting.Team.Id;

                        Next.TxName.text = data.Fighting.Team.Name;
                        Next.TxWinLoseCount.text = "{1}勝{2}敗".ExCombineString(data.Fighting.WinCount, data.Fighting.LoseCount);
                    }

                    NewFlag.SetActive(false);
                    // Every row is blanked and its flags and Watch button hidden before filling,
                    // so rows past the new record count show nothing.
                    foreach (var item in Record)
                    {
                        item.TxName.text = string.Empty;
                        item.TxScore.text = string.Empty;
                        item.WinFlag.SetActive(false);
                        item.LoseFlag.SetActive(false);
                        item.BtnWatch.SetActive(false);
                    }

                    this._gameIds = null;
                    if (data.Record != null)
                    {
                        NewFlag.SetActive(true);

                        // Rows are filled by index, record i into row i, so the Record array must
                        // hold at least data.Record.Length rows.
                        int count = data.Record.Length;
                        this._gameIds = new string[count];
                        for (int i = 0; i < count; i++)
                        {
                            var r = Record[i];
                            var d = data.Record[i];

                            this._gameIds[i] = d.GameId;
                            r.TxName.text = d.Team.Name;
                            r.TxScore.text = "{1} : {2}".ExCombineString(d.LeftScore, d.RightScore);
                            // Each filled row shows exactly one of its win and lose flags.
                            r.WinFlag.SetActive(d.IsWin);
                            r.LoseFlag.SetActive(!d.IsWin);
                            r.BtnWatch.SetActive(true);
                        }
                    }

                    _endTime = data.UpdateTime;
                    // Example: UpdateTime 500 with realtimeSinceStartup 380 gives 120 seconds
                    // left.
                    _time.Value = _endTime - Time.realtimeSinceStartup;
                    // The listener truncates to whole seconds, so 119.7 shows as 119, and shows
                    // zero once the value goes negative.
                    _time.AddListener(this, (float v) =>
                    {
                        // 時間到
                        Next.TxTime.text = v > 0 ? ((int)v).ExFormatTimeMMSS() : 0.ExFormatTimeMMSS();
                    });
                    break;
            }
        });
    }

    /// <summary>
    /// 查看比賽
    /// </summary>
    public void WatchGame(int rowId)
    {
        // A row index at or past the number of stored game ids is ignored.
        if (rowId >= this._gameIds.Length)
            return;
        AudioManagerEx.Play(AudioID.Click1);
        StartCoroutine(SeasonController.RequestBattleData(this._gameIds[rowId]));
    }

    /// <summary>
    /// 查看下一位隊伍信息
    /// </summary>
    public void WatchNextTeamInfo()
    {
        // Both ids are only set when the last InGame status had an opponent.
        if (this._seasonId == null || this._nextTeamId == null)
            return;

        AudioManagerEx.Play(AudioID.Click1);
        StartCoroutine(SeasonController.RequestTeamInfo(this._seasonId, this._nextTeamId));
    }

    private void Update()
    {
        // Recomputed every frame; the observer's listener turns it into the countdown text.
        _time.Value = _endTime - Time.realtimeSinceStartup;
    }

    private void OnDisable()
    {
        // Both listeners registered under this page are dropped so a disabled page receives no
        // further updates.
        _time.RemoveAllListeners(this);
        Datas.SeasonData.Game.Status.RemoveAllListeners(this);
    }
}

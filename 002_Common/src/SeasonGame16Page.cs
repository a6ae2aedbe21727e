/*
 * Shows the playoff bracket while the season game is in the playoff step. On enable it listens to
 * the game status. For each playoff status it sets a praise line from the player's rank, fills the
 * bracket slots from the record list and restarts a countdown to the status update time, which
 * Update recomputes every frame.
 */
using static Common.Data.Datas;
using static Common.Data.SeasonData;
using UnityEngine;
using UnityEngine.UI;

public class SeasonGame16Page : BasePage
{
    [HeavyDutyInspector.Comment("進四強讚美詞", HeavyDutyInspector.CommentType.Info)]
    public Text TxPraise;
    [HeavyDutyInspector.Comment("比賽分組", HeavyDutyInspector.CommentType.Info)]
    public SeasonPlayoffSet[] Sets;
    [HeavyDutyInspector.Comment("剩餘時間", HeavyDutyInspector.CommentType.Info)]
    public Text TxTime;
    [HeavyDutyInspector.Comment("時間物件群組", HeavyDutyInspector.CommentType.Info)]
    public GameObject TimeGroup;

    /// <summary>
    /// Countdown target on the realtimeSinceStartup clock, copied from the status UpdateTime.
    /// </summary>
    float _endTime;
    ValueObserver<float> _time = new ValueObserver<float>(0);

    void OnEnable()
    {
        SeasonData.Game.Status.AddListener(this, (s) =>
        {
            switch (s.Step)
            {
                case GameData.StatusStep.Playoffs:
                    var step5 = (GameData.Step5Data)s;
                    TxPraise.gameObject.SetActive(false);
                    // Praise is shown only for ranks 1 to 4, and text is set for ranks 1, 2 and 4.
                    if (step5.Me.PlayoffRank > 0 && step5.Me.PlayoffRank <= 4)
                    {
                        TxPraise.gameObject.SetActive(true);
                        switch (step5.Me.PlayoffRank)
                        {
                            case 1:
                                TxPraise.text = "恭喜獲得冠軍";
                                break;
                            case 2:
                                TxPraise.text = "恭喜進入總決賽";
                                break;
                            case 4:
                                TxPraise.text = "恭喜進入前4強";
                                break;
                        }
                    }

                    // i is shared by both loops: the first fills slots up to Record.Length and the
                    // second hides the rest, so Sets must be at least as long as Record.
                    int i = 0;
                    for (int length = step5.Record.Length; i < length; i++)
                    {

                        var d = step5.Record[i];
                        if (d != null)
                        {
                            Sets[i].SetData(SeasonData.Game.Id, d.Team.Id, d.Team.Captain, d.Team.Name, d.PlayoffWinCount, d.IsWin, d.HasResult);
                        }
                        else
                        {
                            Sets[i].Hide();
                        }
                    }
                    for (int length = Sets.Length; i < length; i++)
                    {
                        Sets[i].Hide();
                    }

                    _endTime = step5.UpdateTime;
                    _time.Value = _endTime - Time.realtimeSinceStartup;
                    _time.AddListener(this, (v) =>
                    {
                        // Negative remaining time shows as zero.
                        TxTime.text = v > 0 ? ((int)v).ExFormatTimeMMSS() : 0.ExFormatTimeMMSS();
                    });
                    // The countdown shows while there are fewer than 15 records or the 15th slot,
                    // index 14, is still empty. For example, 15 records with index 14 filled hide
                    // it.
                    TimeGroup.SetActive(step5.Record.Length < 15 || step5.Record[14] == null);
                    break;
            }
        });
    }

    void Update()
    {
        _time.Value = _endTime - Time.realtimeSinceStartup;
    }

    void OnDisable()
    {
        _time.RemoveAllListeners(this);
        SeasonData.Game.Status.RemoveAllListeners(this);
    }
}

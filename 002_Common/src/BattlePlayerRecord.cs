/*
 * Shows a table of per-player records for one of four pages: home pitchers, home fielders, away
 * pitchers or away fielders. Show stores the record data and activates the panel. RefreshPage is
 * driven by a tab button: it clears every row, picks the header labels and the matching record
 * list, and hands each entry to SetRowData. SetRowData turns one player's raw values into nine
 * text cells and a row marker, which is an order number for fielders and a win, lose or save flag
 * for pitchers.
 */
using Cyrevio.UI;
using Battle.Datas;

using static Common.Data.Datas;
using static Common.Data.BattleDatas;
using Common.Players;

using HeavyDutyInspector;

using UnityEngine;
using UnityEngine.UI;


using Engine.Utility;


public class BattlePlayerRecord : MonoBehaviour {

    #region Enum
    enum PageEnum {
        HomePitcher,
        HomeFielder,
        AwayPitcher,
        AwayFielder,
    }

    public enum TitleEnum {
        None,
        Num,
        Win,
        Lose,
        Save,
    }
    #endregion

    #region Structs
    [System.Serializable]
    public class RowData {
        [Comment("球員名稱", CommentType.Info)]
        public Text TxName;

        [Comment("抬頭", CommentType.Info)]
        public BattlePlayerRecordNum Title;

        [Comment("分數欄位", CommentType.Info)]
        public BattlePlayerRecordRow ScoreRow;

        /// <summary>
        /// Blanks the name and clears the marker and score cells, so rows beyond the current page's
        /// list stay empty.
        /// </summary>
        public void Reset() {
            this.TxName.text = string.Empty;
            this.Title.Clear();
            this.ScoreRow.Clear();
        }
    }
    #endregion

    #region Const

    /// <summary>
    /// Ten header labels sit over nine score cells; the leading empty label stands over the name
    /// column.
    /// </summary>
    static readonly string[] PITCHER_TITLE = new string[]{
        string.Empty, "局數", "失分", "責失", "三振", "防率", "打席", "被安", "被全", "四壞"
    };


    static readonly int[] PITCHER_TIP = new int[]{
        0, 66059, 66066, 66058, 66056, 66052, 66067, 66068, 66062, 66069
    };


    static readonly string[] FIELDER_TITLE = new string[]{
        "棒次", "打席", "打數", "安打","全壘" ,"打點", "打率", "三振","四壞","失誤"
    };

    static readonly int[] FIELDER_TIP = new int[]{
        0, 66166,66159,66154,66155,66153,66152,66162,66167,66165
    };
    #endregion

    #region Inspector
    [Comment("標題欄位", CommentType.Info)]
    public BattlePlayerRecordRow TitleRow;

    [Comment("球員欄位", CommentType.Info)]
    public RowData[] Players;
    #endregion

    #region Callback

    /// <summary>
    /// Set by Show and read by RefreshPage, so Show must run before any tab refresh.
    /// </summary>
    PlayerRecordStruct _recordData;

    #endregion

    #region Function

    public void Show(PlayerRecordStruct recordData){
        _recordData = recordData;
        gameObject.SetActive(true);
    }

    public void RefreshPage(TabButton tabButton) {
        Players.ForEach(p => {
            p.Reset();
        });

        // The page comes from the last character of the tab button's name, read as a digit and
        // cast to PageEnum, so a name ending in 2 selects AwayPitcher. A non-digit ending makes
        // int.Parse throw.
        var page = (PageEnum)(int.Parse(tabButton.name.Substring(tabButton.name.Length - 1, 1)));
        Json recordJson = null;

        switch (page) {
            case PageEnum.AwayPitcher:
                TitleRow.SetDatas(PITCHER_TITLE, PITCHER_TIP);
                recordJson = _recordData.AwayPitcherRecord;
                break;
            case PageEnum.AwayFielder:
                TitleRow.SetDatas(FIELDER_TITLE, FIELDER_TIP);
                recordJson = _recordData.AwayFielderRecord;
                break;
            case PageEnum.HomePitcher:
                TitleRow.SetDatas(PITCHER_TITLE, PITCHER_TIP);
                recordJson = _recordData.HomePitcherRecord;
                break;
            case PageEnum.HomeFielder:
                TitleRow.SetDatas(FIELDER_TITLE, FIELDER_TIP);
                recordJson = _recordData.HomeFielderRecord;
                break;
            default:
                break;
        }

        // Entry 0 of the record list is skipped. Entry i fills Players[i - 1], so the list may
        // hold at most Players.Length + 1 entries.
        for (int i = 1, count = recordJson.Count; i < count; ++i) {
            SetRowData(page, Players[i - 1], recordJson[i], i);
        }
    }

    void SetRowData(PageEnum page, RowData row, Json json, int index) {
        var player = new PlayerBase(json[0].IntValue);

        row.TxName.text = player.Name;

        string[] titles = new string[9];

        switch (page) {
            case PageEnum.HomePitcher:
            case PageEnum.AwayPitcher:

                // json[3] is counted in outs: 7 outs give 2 full innings plus 1 out, shown as 2.1.
                titles[0] = (json[3].IntValue / 3) + "." + (json[3].IntValue % 3);
                titles[1] = json[1].StringValue;
                titles[2] = json[2].StringValue;
                titles[3] = json[7].StringValue;

                // json[2] is scaled to nine innings: 7 outs and a json[2] of 1 give 9 / (7/3) * 1
                // = 3.857, shown as 3.86. With zero outs the division is avoided, giving 0.00 if
                // json[2] is also zero and 99.99 otherwise.
                if (json[3].IntValue != 0) {
                    titles[4] = (9 / ((json[3].FloatValue / 3f)) * (json[2].FloatValue)).ToString("f2");
                }
                else if (json[2].IntValue == 0) {
                    titles[4] = "0.00";
                }
                else {
                    titles[4] = "99.99";
                }

                titles[5] = json[4].StringValue;
                titles[6] = json[5].StringValue;
                titles[7] = json[6].StringValue;
                titles[8] = json[8].StringValue;

                // Only the first nonzero of json[9], json[10] and json[11], checked in that order,
                // raises a flag. If all three are zero, the marker stays as Reset left it.
                if (json[9].IntValue != 0) { 
                    row.Title.SetDatas(TitleEnum.Win); 
                }
                else if (json[10].IntValue != 0) { 
                    row.Title.SetDatas(TitleEnum.Lose); 
                }
                else if (json[11].IntValue != 0) { 
                    row.Title.SetDatas(TitleEnum.Save); 
                }
                break;
            case PageEnum.HomeFielder:
            case PageEnum.AwayFielder:

                titles[0] = json[1].StringValue;
                titles[1] = json[2].StringValue;
                titles[2] = json[3].StringValue;
                titles[3] = json[8].StringValue;
                titles[4] = json[4].StringValue;

                // Divides json[3] by json[2] to three places, so 3 over 4 gives 0.750. A zero
                // json[2] shows 0.000 instead of dividing.
                if (json[2].IntValue != 0) {
                    titles[5] = (((float)json[3].FloatValue) / json[2].FloatValue).ToString("f3");
                }
                else {
                    titles[5] = "0.000";
                }

                titles[6] = json[5].StringValue;
                titles[7] = json[6].StringValue;
                titles[8] = json[9].StringValue;

                // Fielder rows show their position in the record list as the order number.
                row.Title.SetDatas(TitleEnum.Num, index);
                break;
        }

        row.ScoreRow.SetDatas(titles);
    }
    #endregion
}

/*
 * Round panel of the playoff view: a swipeable row of matchup cards and, below it, the game scores
 * of the card in view. Record data is grouped by round, three rounds holding four, two and one
 * matchups. Each matchup holds home and away entries and a score list, and page numbers 0 to 6 run
 * across all rounds in order. RefreshUI sets the page count and jumps to the page kept in a static
 * field, and the scroll callback then fills the cards and scores.
 */
using UnityEngine;
using UnityEngine.UI;
using Common.Data;
using Common.Settings;
using Common.Players.Enums;
using Engine.Net;
using Engine.Message;
using HeavyDutyInspector;
using System;
using LinqTools;
using System.Linq;
using Engine.Utility;

public class EliteGamePlayoffRoundPage : MonoBehaviour
{
    [Comment("第幾輪抬頭", CommentType.Info)]
    public Text TxTitle;
    [Comment("上方左右滑動群組", CommentType.Info)]
    public ScrollViewPage_SomeItem ScrollTeamGroup;
    [Comment("下方分數項目", CommentType.Info)]
    public EliteGamePlayoffRoundScoreItem[] ScoreItems;

    private SeasonTeamStruct[] _teamDatas;
    private Json _recordData;

    private static int _currentTeamGroupPage = 0;

    #region 事件

    private void OnEnable()
    {
        TxTitle.text = string.Empty;
        // Cards are cleared before the scroll view is set up so no old teams show before the
        // callback fills them.
        ScrollTeamGroup.GetComponentsInChildren<EliteGamePlayoffRoundGroupItem>().ForEach(g => g.Clear());
        ScrollTeamGroup.Initialize(1);
        ScrollTeamGroup.AddCallback(OnScrollGroup);
        RefreshUI();
    }

    void OnDisable()
    {
        // Removing the callback on disable keeps OnEnable's AddCallback from registering it a
        // second time.
        ScrollTeamGroup.RemoveCallback(OnScrollGroup);
    }

    #endregion

    #region 更新排名群組

    private void OnScrollGroup(ScrollViewPageEvent e)
    {
        for (int i = 0, imax = e.ScrollItems.Length; i < imax; i++)
        {
            // Each visible card carries its own page index, which need not be the current page.
            int pageIndex = e.ScrollItems[i].Index;
            EliteGamePlayoffRoundGroupItem item = e.ScrollItems[i].Panel.GetComponent<EliteGamePlayoffRoundGroupItem>();

            Json groupData = GetRecordItemFromPageIndex(pageIndex);
            // [0] and [1] are the home and away entries, and the [0] of each is a 1-based team
            // number.
            int homeIndex = groupData[0][0].IntValue - 1;
            int awayIndex = groupData[1][0].IntValue - 1;

            item.SetData(_teamDatas[homeIndex], _teamDatas[awayIndex]);
        }

        // Index [2] of the current page's matchup holds its games, keyed by game number, each
        // stored as game id, home points and away points.
        Json scores = GetRecordItemFromPageIndex(e.CurrentPage)[2];

        for (int i = 0, imax = ScoreItems.Length; i < imax; i++)
        {
            if (scores.ContainsKey(i))
            {
                Json score = scores[i];
                string gameId = score[0].StringValue;
                int homePoints = score[1].IntValue;
                int awayPoints = score[2].IntValue;

                ScoreItems[i].SetActive(true);
                ScoreItems[i].SetData(gameId, i, homePoints, awayPoints);
            }
            else
            {
                // A game with no key in the score list has its score row hidden.
                ScoreItems[i].SetActive(false);
            }
        }

        _currentTeamGroupPage = e.CurrentPage;

        // Pages 0 to 3 take string index 55033, pages 4 and 5 take 55034, and page 6 onward takes
        // 55035, giving one title per round.
        int languageIndex = _currentTeamGroupPage < 4 ? 55033 : _currentTeamGroupPage < 6 ? 55034 : 55035;
        TxTitle.text = SBSettings.String[languageIndex].Msg;
    }

    #endregion

    #region 從右邊欄位索引取得左邊攤開的小BOX索引
    // 右邊欄位索引 => 左邊比賽索引: 0~3 => 0、4~5 => 1、6 => 2
    // 右邊欄位索引 => 效過左邊比賽索引的相對索引: 0~3 => 0~3、4~5 => 0~1、6 => 0
    private Json GetRecordItemFromPageIndex(int pageIndex)
    {
        // Page 5 maps to round 1, matchup 1, and page 6 maps to round 2, matchup 0.
        int indexB = pageIndex < 4 ? 0 : pageIndex < 6 ? 1 : 2;
        int indexS = pageIndex < 4 ? pageIndex : pageIndex < 6 ? pageIndex - 4 : pageIndex - 6;
        return _recordData[indexB][indexS];
    }

    #endregion

    public void RefreshUI()
    {
        if (gameObject.activeSelf == false)
            return;

        EliteData.PageStruct pageData = Datas.EliteData.CurrentGroupData.CurrentPageData;
        _teamDatas = pageData.TeamDatas;
        _recordData = pageData.GameData.RecordData;

        // Only matchups that have a score list at key 2 count as pages, so a round whose matchups
        // lack one adds no pages.
        int maxOfPage = _recordData.Sum(p => p.Count(s => s.ContainsKey(2)));

        ScrollTeamGroup.ResetMaxPage(maxOfPage);
        // Returns to the last page viewed, which the static field keeps across instances.
        ScrollTeamGroup.ToTargetPage(_currentTeamGroupPage);
    }
}

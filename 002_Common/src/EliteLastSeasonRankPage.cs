/*
 * Shows last season's ranking one page at a time, using a static cache shared by every instance.
 * Each page's list is stored by zero-based page number, along with the user's rank, the page count
 * and an expiry time. ChangePage serves a cached page or, when the cache has expired or lacks that
 * page, requests it. A successful reply updates the cache and redraws from it, and Close destroys
 * the page object.
 */
using System.Collections;
using static Common.Data.Datas;
using UnityEngine;
using UnityEngine.UI;
using HeavyDutyInspector;
using Engine.Net;
using Engine.Message;
using Common.Settings;
using Engine.Utility;

public class EliteLastSeasonRankPage : MonoBehaviour
{
    [Comment("排行列表", CommentType.Info)]
    public SeasonRankingRow[] RankingRow;
    [Comment("我的排行", CommentType.Info)]
    public SeasonRankingRow MyRanking;
    [Comment("切頁選擇器", CommentType.Info)]
    public SeasonPageSelector PageSelector;

    #region 事件

    private void OnEnable()
    {
        // The rows are cleared and the user's line shows zeros until page data arrives.
        RankingRow.ForEach(r => r.ClearData());
        MyRanking.SetData(0, UserData.NickName, 0);

        PageSelector.CurrentPage = RankData.CurrentPage;
        PageSelector.TotalPage = RankData.TotalPage;

        // 切頁
        ChangePage(RankData.CurrentPage);
    }
    #endregion

    #region 關閉頁面
    public void Close()
    {
        Destroy(this.gameObject);
    }
    #endregion

    #region 切頁

    /// <summary>
    /// Expiry is checked against Time.realtimeSinceStartup, and page 3 is cached under key 2. A
    /// failed request leaves the rows that are already shown in place.
    /// </summary>
    public void ChangePage(int page)
    {
        // 過期或沒有此頁數據才要重新要求
        if (Time.realtimeSinceStartup >= RankData.Alive || !RankData.RankList.ContainsKey(page - 1))
        {
            StartCoroutine(RequestPageData(page));
        }
        else
        {
            RankData.CurrentPage = page;
            RefreshPage(page);
        }
    }
    #endregion

    #region 請求頁面資料

    private IEnumerator RequestPageData(int page)
    {
        // 如果無過期要取其他頁數據的時候，就不需要更新我的排名
        var req = new RID442Request(page, Time.realtimeSinceStartup >= RankData.Alive);
        yield return NetManager.Send(req);

        switch (req.Status)
        {
            case ReturnID.SUCCESS: // 成功取得
                Json result = req.Result;
                // The page number in the reply, not the one requested, becomes current, and its
                // list is cached under that number minus one.
                RankData.CurrentPage = result["p"].IntValue;
                RankData.RankList[RankData.CurrentPage - 1] = result["list"];

                // The page count, the user's rank and the expiry are updated only when the reply
                // includes them; an absent key keeps the cached value.
                if (result.ContainsKey("tp"))
                    RankData.TotalPage = result["tp"].IntValue;

                if (result.ContainsKey("rank"))
                    RankData.MyRank = result["rank"];

                // alive is a lifetime in seconds: a value of 60 received at 100 s sets Alive to
                // 160, after which every page is requested again.
                if (result.ContainsKey("alive"))
                    RankData.Alive = Time.realtimeSinceStartup + result["alive"].FloatValue;

                RefreshPage(page);
                break;
            case ReturnID.BPM_FAIL:
                MessageManager.YesMessage("沒有上週季賽積分資料");
                break;
        }
    }
    /// <summary>
    /// Cache of the ranking. MyRank starts as two zeros, so the user's line reads 0 and 0 before
    /// any reply.
    /// </summary>
    private class RankStruct
    {
        /// <summary>失效時間。若超過此時間，代表所有數據都要重Request</summary>
        public float Alive;
        /// <summary>每頁的資料</summary>
        public Json RankList = new Json();
        /// <summary>我的排行資料</summary>
        public Json MyRank = new int[2];
        /// <summary>當前所在頁數</summary>
        public int CurrentPage = 1;
        /// <summary>最大頁數</summary>
        public int TotalPage = 1;

        public RankStruct()
        {
            RankList.IsArray = true;
        }
    }
    #endregion

    // ====================================================================================================

    #region  本地變數

    private static RankStruct RankData = new RankStruct();
    #endregion

    #region 更新ＵＩ

    private void RefreshPage(int page)
    {
        PageSelector.CurrentPage = RankData.CurrentPage;
        PageSelector.TotalPage = RankData.TotalPage;

        RankingRow.ForEach(r => r.ClearData());

        // Reads the page named by RankData.CurrentPage, so RankingRow must have at least as many
        // rows as that page's list.
        Json rankList = RankData.RankList[RankData.CurrentPage - 1];
        for (int i = 0, imax = rankList.Count; i < imax; i++)
        {
            Json rankData = rankList[i];
            // Each entry is a three-element array read in order from positions 0, 1 and 2.
            RankingRow[i].SetData(rankData[0].IntValue, rankData[1].StringValue, rankData[2].IntValue);
        }

        // MyRank holds the user's two values at [0] and [1], and the name shown is always the
        // local nickname.
        MyRanking.SetData(RankData.MyRank[0].IntValue, UserData.NickName, RankData.MyRank[1].IntValue);
    }

    #endregion
}

/*
 * Fills the left rank table for whichever list is current in Datas.PvpData.CurrentRanklist.
 * OnEnable clears the rows and subscribes to that value. Each non-null list is stored in
 * _currentRanking, and its current page is requested with RID140. RefreshUI then writes the
 * player's own row and one page of rows from the updated list. OnDisable removes every listener
 * this panel registered.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Cyrevio.UI;
using Common.Settings;
using Engine.Net;
using Common.Data;
using static Common.Data.PVPData;
using HeavyDutyInspector;

public class PVPRankLeftPanel : MonoBehaviour
{
    /// <summary>
    /// 下一筆排行榜的檢索時間
    /// </summary>
    const int NEXT_UPDATE_TIME = 600;

    [Comment("自己排行資訊")]
    public SeasonRankingRow MeRankingRow;
    [Comment("排行資訊")]
    public SeasonRankingRow[] RankingRows;
    [Comment("切頁控制器")]
    public SeasonPageSelector PageSelector;

    /// <summary>
    /// List last delivered by CurrentRanklist; RequestList writes the server result into it and
    /// RefreshUI reads the player's own row from it.
    /// </summary>
    private PVPRankListData _currentRanking;

    public void OnEnable()
    {
        /// 初始化資料
        ClearRowsData();
        Datas.PvpData.CurrentRanklist.AddListener(this, ranklist =>
        {
            if (ranklist != null)
            {
                _currentRanking = ranklist;
                // The page requested is whatever page the list already holds, so switching tabs
                // keeps each list's own page.
                SwitchPage(ranklist.CurrentPage);
            }
        });
    }

    private void ClearRowsData()
    {
        // Me
        MeRankingRow.SetData(0, Datas.UserData.NickName, 0);
        foreach (SeasonRankingRow row in RankingRows)
        {
            row.ClearData();
        }
    }

    /// <summary>
    /// 切換頁面，按整個行數據讀取新的資料並更新到左邊表格
    /// </summary>
    /// <param name="page"></param>
    public void SwitchPage(int page)
    {
        /// 沒連接到Server就不用
        if (!NetManager.IsConnectToServer())
        {
            return;
        }
        StartCoroutine(RequestList(_currentRanking, page));
    }

    private IEnumerator RequestList(PVPRankListData data, int page)
    {
        // Today versus yesterday is decided by reference equality with
        // Datas.PvpData.TodayRanklist.
        bool today = (data == Datas.PvpData.TodayRanklist);
        // Rows are cleared before the request, so on a failed or short reply the unused rows stay
        // empty.
        for (int i = 0; i < RankingRows.Length; i++)
        {
            RankingRows[i].ClearData();
        }
        // Pages are 1-based with five ranks per page: page 3 gives startRank 11 and, with five
        // rows, an end value of 16.
        int startRank = (page - 1) * 5 + 1;
        RID140Request req_140 = new RID140Request(today, startRank, startRank + RankingRows.Length);
        yield return NetManager.Send(req_140, new NetMaskData(NetMaskType.TYPE_2, ColorEx.GetColorFromRGB(0, 0, 0, 0)));
        if (req_140.Result == null)
        {
            DebugEx.Log("140 result null");
            yield break;
        }
        // The reply is written into _currentRanking, not into the data argument; SwitchPage passes
        // the same object for both.
        _currentRanking.SetData(req_140.Result);
        RefreshUI(_currentRanking);
    }

    public void RefreshUI(PVPRankListData data)
    {
        /// 更新頁數
        PageSelector.TotalPage = data.TotalPage();
        {
            MeRankingRow.SetData(_currentRanking.Me.Rank, _currentRanking.Me.Name, _currentRanking.Me.Score);

            // CurrentPage is 1-based, so page 1 reads Pages[0].
            int page = data.CurrentPage - 1;
            for (int i = 0; i < RankingRows.Length; i++)
            {
                // Filling stops at the first slot with no data, either because the list has no
                // pages or because this page has fewer rows than RankingRows.
                if (data.Pages.Length == 0)
                {
                    break;
                }
                if (i >= data.Pages[page].Rows.Length)
                {
                    break;
                }
                var row = data.Pages[page].Rows[i];
                RankingRows[i].SetData(row.Rank, row.Name, row.Score);
            }
        }
    }

    void OnDisable()
    {
        Datas.PvpData.CurrentRanklist.RemoveAllListeners(this);
    }
}

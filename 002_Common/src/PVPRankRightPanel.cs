/*
 * Drives the right rank panel: the reward rows for each rank and the button that claims
 * yesterday's reward. OnEnable binds the button's interactable state to the yesterday list's
 * HasReward flag. It also shows the description for today's list, or the claim button for
 * yesterday's. GetReward sends RID142, adds the returned items and clears HasReward, which the
 * listeners then reflect.
 */
using UnityEngine;
using System.Collections;
using Engine;
using Cyrevio.UI;
using Common.Settings;
using UnityEngine.UI;
using Engine.Resource;
using Engine.Settings;
using Common.Settings.Tables;
using Common.Data;
using Engine.Net;
using HeavyDutyInspector;

public class PVPRankRightPanel : MonoBehaviour
{
    [Comment("今日領獎提示")]
    public GameObject TxDesc;
    [Comment("昨日領取按鈕")]
    public Button BtnGet;

    [Comment("放置獎勵項目")]
    public InfiniteLayoutGroup Content;
    [Comment("獎勵圖標")]
    public Sprite[] AwardIcons;
    [Comment("獎勵背景顏色")]
    public Color[] AwardColors;

    /// <summary>
    /// Called per visible child of Content with a 0-based index, while the reward table is keyed
    /// from 1. Index 5 reads table row 6.
    /// </summary>
    public void SetRowData(int index, GameObject go)
    {
        // 排名獎勵是從第一名開始
        PVPRewardTable.Row row = SBSettings.PVPRankReward[(index + 1)];
        // Ranks 1 to 3 get their own icon and colour (slots 0 to 2), and every later rank shares
        // slot 3, so AwardIcons and AwardColors need at least four entries.
        int mod = index < 3 ? index : 3;
        go.GetComponent<SeasonRankingAwardRow>().SetData(AwardIcons[mod], AwardColors[mod], row.Name, SBResource.GetResoureItemsFromPackage(row.PackageId));
    }

    // Use this for initialization
    void Awake()
    {
        if (SettingsManager.IsLoaded)
        {
            // The child count comes from the reward table, so it is set only when settings are
            // loaded; otherwise Content keeps its current count.
            Content.ChildCount = SBSettings.PVPRankReward.Count;
        }
    }

    void OnEnable()
    {
        Datas.PvpData.YesterdayRanklist.HasReward.AddListener(this, (bool v) =>
        {
            BtnGet.interactable = v;
        });
        Datas.PvpData.CurrentRanklist.AddListener(this, ranklist =>
        {
            if (ranklist != null)
            {
                bool today = (ranklist == Datas.PvpData.TodayRanklist);
                TxDesc.gameObject.SetActive(today);
                // The description and the claim button are exclusive: today's list shows the
                // description, and yesterday's list shows the button.
                BtnGet.gameObject.SetActive(!today);
            }
        });
    }

    public void GetReward()
    {
        StartCoroutine(RequestReward());
    }

    private IEnumerator RequestReward()
    {
        RID142Request req = new RID142Request();
        yield return NetManager.Send(req);
        if (req.Result == null)
        {
            DebugEx.LogError("rid142 is NULL");
            yield break;
        }

        // Any non-zero status stops here, so items are not added and HasReward stays true.
        if (req.Status != 0)
        {
            DebugEx.LogError("RID142發生錯誤未處理");
            yield break;
        }

        IResourceItem[] items = SBResource.ExAddResourceItemsFromServer(req.Result, true);
        DebugEx.Log("侵略排行榜:", items.ExJoin(","));

        // Clearing the flag disables BtnGet through the listener above and hides
        // PVPRankTabButton's reward flag.
        Datas.PvpData.YesterdayRanklist.HasReward.Value = false;
    }

    void OnDisable()
    {
        Datas.PvpData.YesterdayRanklist.HasReward.RemoveAllListeners(this);
        Datas.PvpData.CurrentRanklist.RemoveAllListeners(this);
    }
}

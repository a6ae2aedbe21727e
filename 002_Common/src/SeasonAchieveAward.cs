/*
 * Displays one achievement row: its condition, its progress count, its reward icons and icon, and
 * a claim button enabled by the item's own check. SetData stores the item and redraws the row.
 * GetReward sends RID80 with the item index and, on success, updates season data, grants the
 * rewards and redraws.
 */
using Common.Data;
using static Common.Data.SeasonData;
using Common.Settings;
using Engine;
using Engine.Message;
using Engine.Net;
using Engine.Utility;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SeasonAchieveAward : BasePage
{
    [HeavyDutyInspector.Comment("獎勵容器", HeavyDutyInspector.CommentType.Info)]
    public GameObject[] ItemBoxs;
    [HeavyDutyInspector.Comment("獎勵條件", HeavyDutyInspector.CommentType.Info)]
    public Text TxCondition;
    [HeavyDutyInspector.Comment("獎勵累計次數", HeavyDutyInspector.CommentType.Info)]
    public Text TxTimes;
    [HeavyDutyInspector.Comment("領取按鈕", HeavyDutyInspector.CommentType.Info)]
    public GrayButtonWithChildren BtnGet;
    [HeavyDutyInspector.Comment("成就圖示", HeavyDutyInspector.CommentType.Info)]
    public Image AchieveIcon;

    AchieveData.Item _achieveData;
    Sprite _icon;

    public void SetData(AchieveData.Item data, Sprite icon)
    {
        _achieveData = data;
        _icon = icon;
        RefreshUI();
    }

    void RefreshUI()
    {
        TxCondition.text = "領獎條件:{1}".ExCombineString(_achieveData.LadderTimes);
        TxTimes.text = "目前累積:{1}".ExCombineString(_achieveData.Times);
        // Each box is cleared before adding, so repeated refreshes do not stack icons. Rewards
        // needs at least ItemBoxs.Length entries.
        for (int i = 0; i < ItemBoxs.Length; i++)
        {
            ItemBoxs[i].transform.ExRemoveAllChildren();
            _achieveData.Rewards[i].AddResourceIconObj(ItemBoxs[i]);
        }
        BtnGet.EnableButton = _achieveData.CheckCanGet();
        AchieveIcon.sprite = _icon;
    }

    public void GetReward()
    {
        StartCoroutine(RequestReward());
    }

    IEnumerator RequestReward()
    {
        // This is the same request as the claim-all in SeasonAchieve, but it takes this item's
        // index as the argument.
        var req = new RID80Request(_achieveData.Index);
        yield return NetManager.Send(req, new Engine.Net.NetMaskData(Engine.Net.NetMaskType.TYPE_2, null));
        if (req.Result == null)
        {
            DebugEx.LogError("rid80 is NULL");
            yield break;
        }
        // A nonzero status throws, which ends the coroutine without updating data or the row.
        if (req.Status != 0)
        {
            throw new System.NotImplementedException("RID80發生錯誤未處理");
        }
        Datas.SeasonData.Base.SetData(req.Result);
        var items = SBResource.ExAddResourceItemsFromServer(req.Result["reward"], true);
        DebugEx.Log("獎勵:", items.ExJoin(","));
        RefreshUI();
    }

}

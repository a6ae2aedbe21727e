/*
 * Fills the reward mail page from the shared MailController.RewardData list. On enable it fetches
 * the list with request 94 when the list is empty and the client is connected, then listens so
 * each dispatch redraws the page. RefreshUI drops claimed rows, sizes the lazy list and writes the
 * remaining count into AllBuildStatus.MailInfo for the mail building effect. Destroying the page
 * clears the shared list, so the next opening fetches again.
 */
using Engine;
using Engine.Net;
using Engine.Utility;
using HeavyDutyInspector;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MailPageReward : BasePage
{
    /// <summary>
    /// 延遲加載內容
    /// </summary>
	[Comment("延遲加載內容", CommentType.Info)]
    public InfiniteLayoutGroup Content;

    /// <summary>
    /// 尚未領取數量
    /// </summary>
	[Comment("尚未領取數量", CommentType.Info)]
    public Text TxCount;

    /// <summary>
    /// 無獎勵領取旗標
    /// </summary>
	[Comment("無獎勵領取旗標", CommentType.Info)]
    public GameObject NoRewardFlag;

    private List<MailController.RewardRow> _rowdatas;

    private void OnEnable()
    {
        // A cached list is shown straight away; an empty one triggers a fetch only when connected,
        // otherwise nothing listens and the page stays undrawn.
        if (MailController.RewardData.Value.Count == 0)
        {
            if (NetManager.IsConnectToServer())
            {
                SendRewardRequest().StartCoroutine();
            }
        }
        else
            MailController.RewardData.AddListener(this, RefreshUI);
    }

    private IEnumerator SendRewardRequest()
    {
        // rid94
        yield return RequestRewards().StartCoroutine();
        // Listening starts only after the request ends; Dispatch has already fired by then, and
        // AddListener draws the page at once with the fetched list.
        MailController.RewardData.AddListener(this, RefreshUI);
    }

    /// <summary>
    /// Called by the lazy layout for each visible row index; index must be below the count set in
    /// RefreshUI.
    /// </summary>
    public void SetRowData(int index, GameObject go)
    {
        MailController.RewardRow data = _rowdatas[index];
        go.GetComponent<MailRewardRow>().SetData(data);
    }

    private void OnDestroy()
    {
        StopAllCoroutines();
        // Clearing the shared list makes the next OnEnable fetch again.
        MailController.RewardData.Value.Clear();
    }

    private void OnDisable()
    {
        // Dropping this page's listener keeps a hidden page from being redrawn.
        MailController.RewardData.RemoveAllListeners(this);
    }

    private IEnumerator RequestRewards()
    {
        RID94Request req = new RID94Request();
        yield return NetManager.Send(req, new NetMaskData(NetMaskType.TYPE_2, ColorEx.GetColorFromRGB(0, 0, 0, 0)));

        // A missing result is only logged and a non-zero status shows a message; in both cases no
        // rows are added and no dispatch fires.
        if (req.Result == null)
        {
            DebugEx.LogError("rid94 is NULL");
            yield break;
        }
        if (req.Status != 0)
        {
			Engine.Message.MessageManager.YesMessage("無法取得信件列表");
            yield break;
        }
        // Result[1] holds the mail rows; an empty or missing set adds nothing and skips the
        // dispatch.
        Json rowdatas = req.Result[1];
        if (rowdatas != null && rowdatas.Count > 0)
        {
            foreach (Json rowData in rowdatas)
            {
                Json rewardData = rowData["reward"];
                MailController.RewardRow row = new MailController.RewardRow()
                {
                    Id = rowData["id"].IntValue,
                    Name = (string)rewardData["name"],
                    SubName = (string)rewardData["sub_name"],
                    Time = rowData["time"].StringValue.ExGetYYYYMMDD(),
                    HasGot = false,
                };
                List<IResourceItem> items = new List<IResourceItem>();
                // Each reward has five slots, and only slots with a type above 0 become items, so
                // type_1 = 3 with type_2 to type_5 = 0 yields a single item.
                for (int i = 1; i <= 5; i++)
                {
                    int type = (int)rewardData["type_" + i];
                    if (type > 0)
                    {
                        items.Add(SBResource.GetResoureItemFromPackage((ResourceItemType)type, (int)rewardData["quantity_" + i], (int)rewardData["items_" + i]));
                    }
                }
                row.Items = items.ToArray();
                // Rows are appended to the shared list, which is why a fetch happens only while
                // that list is empty.
                MailController.RewardData.Value.Add(row);
            }
            // A single dispatch after all rows are added notifies each listener once.
            MailController.RewardData.Dispatch();
        }
    }

    private void RefreshUI(List<MailController.RewardRow> rowdatas)
    {
        // Claimed rows are removed from the shared list itself rather than a copy, so every holder
        // sees them gone.
        rowdatas.RemoveAll(r => r.HasGot);
        _rowdatas = rowdatas;
        int itemCount = rowdatas.Count;
        // ChildCount tells the lazy layout how many rows to request through SetRowData.
        Content.ChildCount = itemCount;
        NoRewardFlag.SetActive(itemCount == 0);
        TxCount.text = itemCount.ToString();
        // Slot 0 of MailInfo receives the unclaimed count, and the dispatch updates the effect in
        // MailBuildingInfo.
        AllBuildStatus.MailInfo.Value[0] = (Json)rowdatas.Count;
        AllBuildStatus.MailInfo.Dispatch();
    }
}

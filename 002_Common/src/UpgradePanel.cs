/*
 * Plays the level-up screen from a server Json whose first key is the new level and whose value
 * lists the rewards. ShowStage builds rows for stat caps that grew and for stamina, seal and food
 * gains, and fills the reward slots. It then writes the new level into UserData and waits for the
 * UpgradePanel animation. The level must be stored only after AddUp, because AddUp reads the old
 * level from UserData. EndStage queues UnlockPanel with the new level.
 */
using Common.Settings;
using UnityEngine;

using System;
using System.Collections.Generic;
using System.Collections;

using Engine.Stage;
using Engine.Resource;
using Engine.Utility;
using Common.Data;

public class UpgradePanel : BaseStage
{
    [HeavyDutyInspector.Comment("能力提升bar", HeavyDutyInspector.CommentType.Info)]
    public GameObject UpBarSource;
    [HeavyDutyInspector.Comment("升級獎勵", HeavyDutyInspector.CommentType.Info)]
    public GameObject[] Reward;
    [HeavyDutyInspector.Comment("等級", HeavyDutyInspector.CommentType.Info)]
    public UnityEngine.UI.Text UILevel;
    

    public override void AwakeStage()
    {
    }

    public override IEnumerator ShowStage(SID fromSid, object[] param)
    {
        Json data = (Json)param[0];
        // Only the first key is used, so a key "12" shows level 12.
        string level = data.Keys[0];
        this.UILevel.text = level;
        this.AddUp(Convert.ToInt32(level), data[level]);
        this.AddReward(data[level]);
        Common.Data.Datas.UserData.Level = Convert.ToInt32(level);
        yield return StartCoroutine(this.animation.ExWaitForAnimation("UpgradePanel"));
    }
    public override void EndStage()
    {
        CoroutineEx.StartCoroutine(StageManager.AddStage(SID.UnlockPanel,Common.Data.Datas.UserData.Level));
    }

    public override IEnumerator HideStage()
    {
        yield break;
    }

    private void AddUp(int newLevel, Json resource = null)
    {
        #region Old資料
        int oldLevel = Common.Data.Datas.UserData.Level;
        // These are the stat cap ids UpgradeBarObj handles. Each one gets a row only when its
        // Level table value rises between the old and new level.
        int[] UpItem = new int[3] { 22, 23, 26 };
        RectTransform BackGround = ((RectTransform)transform.FindChild("ScrollBonusPanel/content"));
        // Without the content container, no rows are built and the template is destroyed.
        if (BackGround == null)
        {
            GameObject.Destroy(UpBarSource);
            return;
        }
        //舊資料
        int count = 0;//新增數
        for (int i = 0; i < UpItem.Length; i++)
        {
            int Id = UpItem[i];
            int oldValue = SBSettings.Level[Id].Value(oldLevel);
            int newValue = SBSettings.Level[Id].Value(newLevel);
            if (newValue > oldValue)
            {
                GameObject UpBar = BackGround.gameObject.ExAddChild(UpBarSource);
                // Rows stack downward 40 units apart starting at y -90: count 0 sits at -90, 1 at
                // -130, and 2 at -170.
                UpBar.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, -90 + (-40 * count), 0);
                UpgradeBarObj try_get = UpBar.GetComponent<UpgradeBarObj>();
                try_get.Initial(UpItem[i], oldValue, newValue, count);
                count++;
            }
        }
        #endregion
        #region New資料
        List<IResourceItem> rList = new List<IResourceItem>();
        // resource defaults to null but is enumerated without a check, so callers must pass it.
        foreach (Json jsonItem in resource)
        {
            IResourceItem newitem = ResourceManager.GetResoureItemFromServer(jsonItem);
            rList.Add(newitem);
        }
        int addCnt = rList.Count;
        for (int i = 0; i < addCnt; i++)
        {
            IResourceItem item = rList[i];
            switch (item.ResourceType)
            {
                case ResourceItemType.STAMINA:
                case ResourceItemType.SEAL:
                case ResourceItemType.FOOD:
                    GameObject UpBar = BackGround.gameObject.ExAddChild(UpBarSource);
                    UpBar.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, -90 + (-40 * count), 0);
                    UpgradeBarObj try_get = UpBar.GetComponent<UpgradeBarObj>();
                    // Resource rows use the item's type as the id and 0 as the old value, so the
                    // gain shown equals the item count.
                    try_get.Initial((int)item.ResourceType, 0, item.Count, count);
                    count++;
                    break;
            }
        }
        #endregion
        // The content height fits the rows, so 4 rows give 160.
        BackGround.sizeDelta = new Vector2(400, 40 * count);
        // The template is destroyed after use, so AddUp can build rows only once per panel
        // instance.
        GameObject.Destroy(UpBarSource);
    }

    private void AddReward(Json data)
    {
        IResourceItem[] rList = ResourceManager.AddResourceItemsFromServer(data);
        int count = 0;
        for (int i = 0; i < rList.Length; i++)
        {
            // Stamina and seal items are skipped because AddUp already gives them rows. At most
            // Reward.Length other items get an icon slot, in order.
            if (count >= Reward.Length)
            {
                break;
            }
            switch (rList[i].ResourceType)
            {
                case ResourceItemType.STAMINA:
                case ResourceItemType.SEAL:
                    continue;
            }
            rList[i].AddResourceIconObj(Reward[count]);
            count++;
        }
    }

    public void OnCancel()
    {
        DebugEx.LogWarning("SID.UpgradePanel OnCancel");
        CoroutineEx.StartCoroutine(StageManager.RemoveStage(SID.UpgradePanel));
    }
}

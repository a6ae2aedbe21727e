/*
 * Fills the reward panel for the elite page that is currently selected. OnEnable reads
 * Datas.EliteData.CurrentGroupData.CurrentPageData and shows its name. For group 1 it also shows
 * the champion panel, built from the first award row plus an extra reward taken from
 * ActivityReward[EliteData.AWARD_EXTRA_ID]. Then each of the MAX_ROW_COUNT rows in AwardRows is
 * filled from the award row with the same index. Every slot is emptied before it is filled, so
 * re-enabling does not stack icons; OnClose destroys the whole object.
 */
using System;
using Common.Data;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 16強，金銀銅獎勵
/// </summary>
public class EliteAward : MonoBehaviour {

    /// <summary>
    /// Fixed loop bounds: awards, AwardRows, FirstChampionAwardItems and each AwardItems array need
    /// at least 5 entries.
    /// </summary>
    const int MAX_ROW_COUNT = 5;
    const int MAX_ITEM_COUNT = 5;

    [HeavyDutyInspector.Comment("16強總冠軍面板", HeavyDutyInspector.CommentType.Info)]
    public GameObject FirstChampionAwardPanel;
    [HeavyDutyInspector.Comment("16強總冠軍獎勵項目", HeavyDutyInspector.CommentType.Info)]
    public GameObject[] FirstChampionAwardItems;
    [HeavyDutyInspector.Comment("16強總冠軍額外獎勵項目", HeavyDutyInspector.CommentType.Info)]
    public GameObject FirstChampionExtraAwardItem;
    [HeavyDutyInspector.Comment("抬頭", HeavyDutyInspector.CommentType.Info)]
    public Text TxTitle;
    [HeavyDutyInspector.Comment("金銀銅8強16強獎勵項目", HeavyDutyInspector.CommentType.Info)]
    public AwardRow[] AwardRows;

    /// <summary>
    /// Serializable so the nested item arrays can be edited per row in the inspector.
    /// </summary>
    [Serializable]
    public class AwardRow
    {
        public GameObject[] AwardItems;
    }

    void OnEnable()
    {
        var awardPage = Datas.EliteData.CurrentGroupData.CurrentPageData;
        var awards = awardPage.Awards;
        TxTitle.text = awardPage.Name;
        
		if (awardPage.GroupIndex == 1) //第 1 組 16 強
        {
            FirstChampionAwardPanel.SetActive(true);
            // The champion panel reuses awards[0], the same row that also fills the first entry of
            // AwardRows below.
            var firstChampionRow = awards[0];
            for (var i = 0; i < MAX_ITEM_COUNT; i++)
            {
                var itemObj = FirstChampionAwardItems[i];
                itemObj.ExRemoveAllChildren();

                // Reward rows use 1-based slots, so loop index i reads slot i + 1; for example i =
                // 0 reads slot 1. A NONE slot stays empty because its children were already
                // removed.
                if (firstChampionRow.GetType(i + 1) == ResourceItemType.NONE)
                {
                
                }
                else
                {
                    var resItem = SBResource.GetResoureItemFromPackage(firstChampionRow.GetType(i + 1),
                        firstChampionRow.GetQuantity(i + 1),
                        firstChampionRow.GetItems(i + 1));
                    resItem.AddResourceIconObj(itemObj);
                }

            }


            //額外獎勵
            firstChampionRow = Common.Settings.SBSettings.ActivityReward[EliteData.AWARD_EXTRA_ID];
            FirstChampionExtraAwardItem.ExRemoveAllChildren();
            var resouceItem = SBResource.GetResoureItemFromPackage(firstChampionRow.GetType(1),
                firstChampionRow.GetQuantity(1),
                firstChampionRow.GetItems(1));
            resouceItem.AddResourceMediumCardObj(FirstChampionExtraAwardItem);
        }
        else
        {
            // Pages of every other group hide the champion panel.
            FirstChampionAwardPanel.SetActive(false);   
        }

        
        for (var i = 0; i < MAX_ROW_COUNT; i++) {
			var row = AwardRows[i];
            var awardRow = awards[i];
            for (var j = 0; j < MAX_ITEM_COUNT; j++) {
				var itemObj = row.AwardItems[j];
                itemObj.ExRemoveAllChildren();

                // Same 1-based slot mapping as the champion row: j = 4 reads slot 5.
                if (awardRow.GetType(j + 1) == ResourceItemType.NONE) {
                    
                } else
                {
                    var item = SBResource.GetResoureItemFromPackage(awardRow.GetType(j + 1),
                        awardRow.GetQuantity(j + 1),
                        awardRow.GetItems(j + 1));
                    item.AddResourceIconObj(itemObj);
                }

            }
        }

    } //end OnEnable

    public void OnClose()
    {
        // Destroys the whole award object rather than just hiding it.
        Destroy(gameObject);
    }
}

/*
 * Fills eight award rows, four for pitchers and then four for fielders, from the current record's
 * award list. Awake creates the rows under the two content objects. OnEnable listens to the list,
 * fills one row per entry and clears the remaining rows so they show only their title.
 */
using UnityEngine;
using UnityEngine.UI;

using HeavyDutyInspector;
using Common;
using Common.Data;
using static Common.Data.SeasonData.RecordData;

public class SeasonRecordRewardPage: BasePage
{
    #region 顯示項目

    [Comment("投手獎項內容")]
    public GameObject PitcherContent;
    [Comment("打者獎項內容")]
    public GameObject FielderContent;
    [Comment("獎項實例")]
    public GameObject RewardItemSource;

    #endregion

    #region 資料

    private SeasonRecordRewardItem[] RewardItems;

    /// <summary>
    /// TITLE and FORMAT are indexed in step with RewardItems. Only entries 0 and 4 use "f3", which
    /// gives three decimals.
    /// </summary>
    private static readonly string[] TITLE =
        new string[] { "防禦率王", "勝投王", "三振王", "救援王", "打擊率王", "全壘打王", "打點王", "盜壘王" };
    private static string[] FORMAT =
        new string[] { "f3", string.Empty, string.Empty, string.Empty, "f3", string.Empty, string.Empty, string.Empty };

    #endregion

    #region 自建函式

    private void Awake()
    {
        RewardItems = new SeasonRecordRewardItem[8];

        // 實例化物件先行準備
        for (int i = 0; i < RewardItems.Length; i++)
        {
            GameObject newObj;

            // Rows 0 to 3 go under PitcherContent and rows 4 to 7 under FielderContent, matching
            // the TITLE order.
            if (i < 4)
                newObj = PitcherContent.ExAddChild(RewardItemSource);
            else
                newObj = FielderContent.ExAddChild(RewardItemSource);

            RewardItems[i] = newObj.GetComponent<SeasonRecordRewardItem>();
        }
    }
    #endregion

    
    #region 初始路徑

    void OnEnable()
    {        
        Datas.SeasonData.CurrentRecord.Type5.Record.AddListener(this, delegate(RewardInfo[] v)
        {
            int index = 0;
            // With 5 entries, rows 0 to 4 get data and the second loop clears rows 5 to 7,
            // continuing from where index stopped.
            for (int i = v.Length; index < i; index++)
            {
                RewardItems[index].SetData(TITLE[index], v[index], FORMAT[index]);
            }
            for (int i = RewardItems.Length; index < i; index++)
            {
                RewardItems[index].ClearData(TITLE[index]);
            }
        });
    }

    void OnDisable()
    {
        Datas.SeasonData.CurrentRecord.Type5.Record.RemoveAllListeners(this);
    }

    #endregion
}

/*
 * One entry in the left-hand group list. SetData shows the group name and start time and turns
 * FlagIn on when any page of the group has HasMeJoin; Clear blanks the texts and hides the flag.
 */
using static Common.Data.Datas;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 菁英盃左側組別列表
/// </summary>
public class EliteEntryGroup : BasePage
{
    [HeavyDutyInspector.Comment("組別抬頭", HeavyDutyInspector.CommentType.Info)]
    public Text TxTitle;
    [HeavyDutyInspector.Comment("開打時間", HeavyDutyInspector.CommentType.Info)]
    public Text TxTime;
    [HeavyDutyInspector.Comment("入選旗標", HeavyDutyInspector.CommentType.Info)]
    public GameObject FlagIn;

    /// <summary>
    /// 設定資料
    /// </summary>
    /// <param name="groupData">左側項目資料結構</param>
    public void SetData(EliteData.GroupStruct groupData)
    {
        TxTitle.text = groupData.Name;
        TxTime.text = groupData.StartTime;
        // Reset first, so a group with no joined page does not keep the flag left over from
        // earlier data.
        FlagIn.SetActive(false);
        // PageCount bounds the loop, so PageDatas must hold at least that many entries; the loop
        // stops at the first joined page.
        for (int i = 0, iMax = groupData.PageCount; i < iMax; i++)
        {
            if (groupData.PageDatas[i].HasMeJoin)
            {
                FlagIn.SetActive(true);
                break;
            }
        }
    }

    /// <summary>
    /// 清除抬頭
    /// </summary>
    public void Clear() {
        TxTitle.text = string.Empty;
        TxTime.text = string.Empty;
        FlagIn.SetActive(false);
    }
}

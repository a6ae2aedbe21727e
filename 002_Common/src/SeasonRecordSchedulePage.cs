/*
 * Lists the current record's games in an infinite layout. OnEnable listens to the game list and
 * sets the child count to its length, or to 0 when the list is null. SetScheduleItemData fills the
 * row at index from that same list, and OnDisable removes the listener.
 */
using UnityEngine;
using UnityEngine.UI;

using HeavyDutyInspector;
using Common;
using Common.Data;
using static Common.Data.SeasonData.RecordData;

public class SeasonRecordSchedulePage : BasePage
{
    #region 顯示項目

    [Comment("賽程內容")]
    public InfiniteLayoutGroup Content;

    #endregion

    #region 資料 => 介面

    public void SetScheduleItemData(int index, GameObject go)
    {
        var data = Datas.SeasonData.CurrentRecord.Type2.Record.Value[index];
        var item = go.GetComponent<SeasonRecordScheduleItem>();
        item.SetData(data);
    }
    #endregion

    void OnEnable()
    {
        Datas.SeasonData.CurrentRecord.Type2.Record.AddListener(this, delegate(GameInfo[] v)
        {
            if (v != null)
            {
                Content.ChildCount = v.Length;
            }
            else
            {
                Content.ChildCount = 0;
            }
        });
    }

    void OnDisable()
    {
        Datas.SeasonData.CurrentRecord.Type2.Record.RemoveAllListeners(this);
    }
}

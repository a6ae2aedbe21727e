using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the player records: a text per column, filled in column order; columns past the
/// data are left blank. The title row also gives each column the string-table id of its tip, on
/// the column's NormalTipButton (0 is no tip).
/// </summary>
public class BattlePlayerRecordRow : MonoBehaviour
{
    [Comment("欄位", CommentType.Info)]
    public Text[] TxColumns;

    public void Clear()
    {
        TxColumns.ForEach(t => t.text = string.Empty);
    }

    public void SetDatas(string[] datas, int[] tips = null)
    {
        for (int i = 0; i < TxColumns.Length; i++)
        {
            TxColumns[i].text = i < datas.Length ? datas[i] : string.Empty;
            var tip = TxColumns[i].GetComponent<NormalTipButton>();
            if (tips != null && tip != null)
            {
                tip.TipId = i < tips.Length ? tips[i] : 0;
            }
        }
    }
}

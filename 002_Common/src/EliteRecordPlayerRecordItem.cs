/*
 * Renders one stat row: a title with a tip, plus one text per player value, each coloured red,
 * green or white against thresholds from a PlayerRecordsTable row. The owning page chooses the
 * overload. The two-argument SetData fills the title alone when no record exists, and the
 * four-argument one also fills the values. Clear blanks everything when the list is reset.
 * Thresholds are computed once per call from the values' average and then applied to every column.
 */
using Common.Settings;
using Common.Settings.Tables;
using HeavyDutyInspector;
using LinqTools;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class EliteRecordPlayerRecordItem : MonoBehaviour
{
    [Comment("抬頭", CommentType.Info)]
    public Text TxTitle;
    [Comment("數值", CommentType.Info)]
    public Text[] TxValue;

    /// <summary>
    /// Text colours for a high or low threshold hit and for values inside the band; each value's
    /// colour is rewritten on every SetData call that takes values.
    /// </summary>
    static readonly Color RedColor = new Color32(180, 75, 75, 255);
    static readonly Color GreenColor = new Color32(50, 160, 58, 255);
    static readonly Color NormalColor = new Color32(255, 255, 255, 255);

    public void Clear()
    {
        TxTitle.text = string.Empty;
        TxTitle.GetComponent<NormalTipButton>().TipString = string.Empty;
        TxValue.ForEach(t => t.text = string.Empty);
    }

    /// <summary>
    /// Title-only fill: the value texts are blanked but their colours are left as they were.
    /// </summary>
    public void SetData(string title, string titleTip)
    {
        TxTitle.text = title;
        TxTitle.GetComponent<NormalTipButton>().TipString = titleTip;
        TxValue.ForEach(t => t.text = string.Empty);
    }

    /// <summary>
    /// values needs at least TxValue.Length entries, one per column in the same order. Example with
    /// PERCENT types, values averaging 10, HighValue 20 and LowValue 20: highValue = 10 * 1.2 = 12
    /// and lowValue = 10 * 0.8 = 8. VALUE types use the setting as an absolute threshold instead.
    /// </summary>
    public void SetData(string title, string titleTip, float[] values, PlayerRecordsTable.Row compareSettings)
    {
        TxTitle.text = title;
        TxTitle.GetComponent<NormalTipButton>().TipString = titleTip;

        // The average is used only by the PERCENT_* cases.
        float avg = values.Sum() / values.Length;
        float highValue = 0f;
        switch (compareSettings.HighType)
        {
            case PlayerRecordsTable.CompareType.VALUE_RED: highValue = compareSettings.HighValue; break;
            case PlayerRecordsTable.CompareType.PERCENT_RED: highValue = avg * ((100f + compareSettings.HighValue) / 100f); break;
            case PlayerRecordsTable.CompareType.VALUE_GREEN: highValue = compareSettings.HighValue; break;
            case PlayerRecordsTable.CompareType.PERCENT_GREEN: highValue = avg * ((100f + compareSettings.HighValue) / 100f); break;
        }
        float lowValue = 0f;
        switch (compareSettings.LowType)
        {
            case PlayerRecordsTable.CompareType.VALUE_RED: lowValue = compareSettings.LowValue; break;
            case PlayerRecordsTable.CompareType.PERCENT_RED: lowValue = avg * ((100f - compareSettings.LowValue) / 100f); break;
            case PlayerRecordsTable.CompareType.VALUE_GREEN: lowValue = compareSettings.LowValue; break;
            case PlayerRecordsTable.CompareType.PERCENT_GREEN: lowValue = avg * ((100f - compareSettings.LowValue) / 100f); break;
        }

        for (int i = 0; i < TxValue.Length; i++)
        {
            var value = TxValue[i];
            var number = values[i];
            value.text = number.ToString(compareSettings.Format);

            // High is tested first, so when the two bands overlap, a value at or above highValue
            // takes the high colour. The NONE check is needed because highValue stays 0 for NONE
            // and would otherwise match every non-negative value.
            if (number >= highValue && compareSettings.HighType != PlayerRecordsTable.CompareType.NONE)
            {
                switch (compareSettings.HighType)
                {
                    case PlayerRecordsTable.CompareType.VALUE_RED:
                    case PlayerRecordsTable.CompareType.PERCENT_RED:
                        value.color = RedColor;
                        break;
                    case PlayerRecordsTable.CompareType.VALUE_GREEN:
                    case PlayerRecordsTable.CompareType.PERCENT_GREEN:
                        value.color = GreenColor;
                        break;
                }
            }
            else if (number <= lowValue && compareSettings.LowType != PlayerRecordsTable.CompareType.NONE)
            {
                // Reached only when the high test failed. As with high, a NONE type leaves
                // lowValue at 0 and is kept out by the condition above.
                switch (compareSettings.LowType)
                {
                    case PlayerRecordsTable.CompareType.VALUE_RED:
                    case PlayerRecordsTable.CompareType.PERCENT_RED:
                        value.color = RedColor;
                        break;
                    case PlayerRecordsTable.CompareType.VALUE_GREEN:
                    case PlayerRecordsTable.CompareType.PERCENT_GREEN:
                        value.color = GreenColor;
                        break;
                }
            }
            else
            {
                value.color = NormalColor;
            }
        }
    }
}

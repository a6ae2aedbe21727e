/*
 * Each time it is enabled, fills the Text on the same GameObject with one cell of a settings
 * table, chosen by table name, row index and column name. The text is left as it is when settings
 * aren't loaded or the table, row or column is missing.
 */
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class TextFromSettings : MonoBehaviour
{
    [HideInInspector]
    public string TableName;

    [HideInInspector]
    public string ColumnName;

    [HideInInspector]
    public int RowIndex;

	private void OnEnable() 
    {
        // A RowIndex of zero or below counts as unset.
        if (!Engine.Settings.SettingsManager.IsLoaded || RowIndex <= 0 || string.IsNullOrEmpty(TableName) || string.IsNullOrEmpty(ColumnName))
        {
            return;
        }

        var tableRawData = Common.Settings.SBSettings.GetTableRawData(TableName);
        if (tableRawData == null)
        {
            return;
        }

        if (!tableRawData.ContainsKey(RowIndex) || !tableRawData[RowIndex].ContainsKey(ColumnName))
        {
            return;
        }

        var text = GetComponent<Text>();
        // The cell is read again on every enable, so the text follows the table's current data.
        text.text = tableRawData[RowIndex][ColumnName].StringValue;
	}
}

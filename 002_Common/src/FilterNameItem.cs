/*
 * List item for a team filter: keeps the chosen team and shows its name on every label it has.
 */
using Common.Data;
using UnityEngine;
using UnityEngine.UI;


public class FilterNameItem : MonoBehaviour
{
    [HeavyDutyInspector.Comment("隊伍名稱(複數個)", HeavyDutyInspector.CommentType.Info)]
    public Text[] TxNames;

    public SeasonTeamStruct Team { get; private set; }

    public void SetData(SeasonTeamStruct team)
    {
        Team = team;
        TxNames.ForEach(t => t.text = team.Name);
    }

    /// <summary>
    /// Only the labels are blanked; Team keeps its last value.
    /// </summary>
    public void Clear()
    {
        TxNames.ForEach(t => t.text = string.Empty);
    }
}

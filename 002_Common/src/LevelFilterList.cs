/*
 * Shows which of four level filters is selected by turning on one marker object. The panel hides
 * itself once a choice is made.
 */
using UnityEngine;
using UnityEngine.UI;
using Common.Settings;
using Common.Players;
using HeavyDutyInspector;

    public class LevelFilterList : MonoBehaviour
{
    [Comment("全部", CommentType.Info)]
    public GameObject All;
    [Comment("未開啟", CommentType.Info)]
    public GameObject Lock;
    [Comment("已完成", CommentType.Info)]
    public GameObject Clear;
    [Comment("未完成", CommentType.Info)]
    public GameObject Mission;

    public bool IsActive
    {
        get { return this.gameObject.activeSelf; }
    }

    public void SetActive(bool active)
    {
        this.gameObject.SetActive(active);
    }

    /// <summary>
    /// Clears all four markers before turning one on, so at most one is ever visible. A filter
    /// value not handled by the switch leaves none lit. The final SetActive(false) closes the panel
    /// after every selection.
    /// </summary>
    public void SwitchFilterBtn(WarLevelMenu.LevelFilter type)
    {
        All.SetActive(false);
        Lock.SetActive(false);
        Clear.SetActive(false);
        Mission.SetActive(false);
        switch (type)
        {
            case WarLevelMenu.LevelFilter.ALL:
                All.SetActive(true);
                break;
            case WarLevelMenu.LevelFilter.LOCK:
                Lock.SetActive(true);
                break;
            case WarLevelMenu.LevelFilter.CLEAR:
                Clear.SetActive(true);
                break;
            case WarLevelMenu.LevelFilter.MISSION:
                Mission.SetActive(true);
                break;
        }
        SetActive(false);
    }
}

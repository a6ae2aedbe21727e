/*
 * A pop-up stage that lets the player pick a card filter for a SelectCardPanel. StageManager shows
 * it with the panel and the current filter passed as an int, and only the option object matching
 * that filter is made visible. Picking an option updates that highlight and hands the filter to
 * the panel. OnCanel then asks the panel to refilter and hides this stage through StageManager.
 */
using UnityEngine;
using System.Collections;
using Engine.Stage;

public class FilterCardPanel : BaseStage
{
    #region 參數設定
    private SelectCardPanel _panel = null;
    [HeavyDutyInspector.Comment("篩選\"全部\"", HeavyDutyInspector.CommentType.Info)]
    public GameObject FilterAll = null;
    [HeavyDutyInspector.Comment("篩選\"魏\"", HeavyDutyInspector.CommentType.Info)]
    public GameObject FilteWei = null;
    [HeavyDutyInspector.Comment("篩選\"蜀\"", HeavyDutyInspector.CommentType.Info)]
    public GameObject FilterShu = null;
    [HeavyDutyInspector.Comment("篩選\"吳\"", HeavyDutyInspector.CommentType.Info)]
    public GameObject FilterWu = null;
    [HeavyDutyInspector.Comment("篩選\"其他\"", HeavyDutyInspector.CommentType.Info)]
    public GameObject FilterOther = null;
    [HeavyDutyInspector.Comment("篩選\"漢\"", HeavyDutyInspector.CommentType.Info)]
    public GameObject FilterHan = null;

    #endregion

    #region 功能函式

    public override void AwakeStage()
    {
        this.SetButtonName(FilterAll, Common.Settings.SBSettings.String[65].Msg);
        this.SetButtonName(FilteWei, Common.Settings.SBSettings.String[66].Msg);
        this.SetButtonName(FilterShu, Common.Settings.SBSettings.String[67].Msg);
        this.SetButtonName(FilterWu, Common.Settings.SBSettings.String[68].Msg);
        this.SetButtonName(FilterOther, Common.Settings.SBSettings.String[69].Msg);
        this.SetButtonName(FilterHan, Common.Settings.SBSettings.String[60].Msg);
        // The stage starts hidden, and only ShowStage makes it visible again.
        this.gameObject.SetActive(false);
    }

    //按鈕名稱
    public void SetButtonName(GameObject select, string name)
    {
        // Both the option and its parent need a child named Text, and the same label is written to
        // both.
        select.transform.ExBindComponent<UnityEngine.UI.Text>("Text").text = name;
        select.transform.parent.ExBindComponent<UnityEngine.UI.Text>("Text").text = name;
    }

    public override IEnumerator ShowStage(SID fromSid, object[] param)
    {
        // param[0] must be the SelectCardPanel and param[1] the filter as an int, which the cast
        // reads as a SelectFilter value.
        Initial((SelectCardPanel)param[0], (SelectFilter)((int)param[1]));
        this.gameObject.transform.ExSetHighestOrder();
        this.gameObject.SetActive(true);

        yield break;
    }

    public override void EndStage()
    {
    }

    public override IEnumerator HideStage()
    {
        this.gameObject.SetActive(false);
        yield break;
    }

    public void Initial(SelectCardPanel panel, SelectFilter filter)
    {
        // Only the first panel passed in is kept, so later calls leave it unchanged.
        if (_panel == null)
        {
            _panel = panel;
        }
        //更新下拉選單
        UpdateFilterBtn(filter);
    }

    private void UpdateFilterBtn(SelectFilter filterType)
    {
        // Every option is hidden first, so at most one stays visible. A filter value with no case
        // leaves all of them hidden.
        FilterAll.SetActive(false);
        FilteWei.SetActive(false);
        FilterShu.SetActive(false);
        FilterWu.SetActive(false);
        FilterOther.SetActive(false);
        FilterHan.SetActive(false);

        switch (filterType)
        {
            case SelectFilter.ALL:
                FilterAll.SetActive(true);
                break;
            case SelectFilter.WEI:
                FilteWei.SetActive(true);
                break;
            case SelectFilter.SHU:
                FilterShu.SetActive(true);
                break;
            case SelectFilter.WU:
                FilterWu.SetActive(true);
                break;
            case SelectFilter.OTHER:
                FilterOther.SetActive(true);
                break;
            case SelectFilter.HAN:
                FilterHan.SetActive(true);
                break;
        }
    }

    public void OnFilterAll()
    {
        OnFilter(SelectFilter.ALL);
    }

    public void OnFilterWei()
    {
        OnFilter(SelectFilter.WEI);
    }

    public void OnFilterShu()
    {
        OnFilter(SelectFilter.SHU);
    }

    public void OnFilterWu()
    {
        OnFilter(SelectFilter.WU);
    }

    public void OnFilterOther()
    {
        OnFilter(SelectFilter.OTHER);
    }

    public void OnFilterHan()
    {
        OnFilter(SelectFilter.HAN);
    }


    private void OnFilter(SelectFilter type)
    {
        UpdateFilterBtn(type);
        // Without a panel, only the highlight changes and the stage stays open.
        if (_panel != null)
        {
            _panel.OnFilter(type);
            // OnCanel runs after the filter is handed over, so the panel applies it through
            // OnFilterCard before this stage hides.
            OnCanel();
        }

    }

    public void OnCanel()
    {
        if (_panel != null)
        {
            _panel.OnFilterCard();
        }
        // Hiding goes through StageManager so that HideStage runs as part of the stage flow rather
        // than by a direct SetActive.
        CoroutineEx.StartCoroutine(StageManager.HideStage(SID.FilterCardPanel));
    }

    #endregion
}

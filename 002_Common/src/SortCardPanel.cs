/*
 * A pop-up stage for choosing how a SelectCardPanel sorts its cards. ShowStage takes the panel, a
 * SortData whose Type is the current sort and, optionally, a position for the List child. Only the
 * option matching that sort is shown. Choosing an option updates the shown option and passes the
 * sort to the panel. OnCanel then asks the panel to re-sort and hides this stage through
 * StageManager.
 */
using UnityEngine;
using System.Collections;
using Engine.Stage;

public class SortCardPanel : BaseStage
{
    #region 參數設定
    private SelectCardPanel _panel = null;
    [HeavyDutyInspector.Comment("總合力", HeavyDutyInspector.CommentType.Info)]
    public GameObject ShowTotal = null;
    [HeavyDutyInspector.Comment("國家", HeavyDutyInspector.CommentType.Info)]
    public GameObject ShowCamp = null;
    [HeavyDutyInspector.Comment("星數", HeavyDutyInspector.CommentType.Info)]
    public GameObject ShowStar = null;
    [HeavyDutyInspector.Comment("獲得時間", HeavyDutyInspector.CommentType.Info)]
    public GameObject ShowGetTime = null;

    #endregion

    #region 功能函式

    public override void AwakeStage()
    {
        this.SetButtonName(ShowTotal, Common.Settings.SBSettings.String[70].Msg);
        this.SetButtonName(ShowCamp, Common.Settings.SBSettings.String[77].Msg);
        this.SetButtonName(ShowStar, Common.Settings.SBSettings.String[78].Msg);
        this.SetButtonName(ShowGetTime, Common.Settings.SBSettings.String[79].Msg);
        this.gameObject.SetActive(false);
    }

    public override IEnumerator ShowStage(SID fromSid, object[] param)
    {
        // param[1] must be a SortData, because Type is read from it straight after the as cast.
        Initial((SelectCardPanel)param[0], (param[1] as SortData).Type);

        // A third parameter, when given, must be a Vector3, and it sets the local position of the
        // List child.
        if (param.Length >= 3)
        {
            (transform.ExBindTransform("List")).localPosition = (Vector3)param[2];
        }
        this.gameObject.transform.ExSetHighestOrder();
        this.gameObject.SetActive(true);
        yield break;
    }

    public override IEnumerator HideStage()
    {
        this.gameObject.SetActive(false);
        yield break;
    }

    //按鈕名稱
    public void SetButtonName(GameObject select, string name)
    {
        select.transform.ExBindComponent<UnityEngine.UI.Text>("Text").text = name;
        select.transform.parent.ExBindComponent<UnityEngine.UI.Text>("Text").text = name;
    }

    public void Initial(SelectCardPanel panel,SelectSort sort)
    {
        // Unlike FilterCardPanel, the panel is replaced whenever a different one is passed, so
        // replies always go to the latest caller.
        if (_panel == null || _panel != panel)
        {
            _panel = panel;
        }
        //更新下拉選單
        UpdateSortBtn(sort);
    }

    private void UpdateSortBtn(SelectSort sortType)
    {
        // All four options are hidden first, so a sort value with no case leaves none shown.
        ShowCamp.SetActive(false);
        ShowTotal.SetActive(false);
        ShowStar.SetActive(false);
        ShowGetTime.SetActive(false);
        switch (sortType)
        {
            case SelectSort.CAMP:
                ShowCamp.SetActive(true);
                break;
            case SelectSort.TOTIAL_ABILITY:
                ShowTotal.SetActive(true);
                break;
            case SelectSort.STAR:
                ShowStar.SetActive(true);
                break;
            case SelectSort.GET_TIME:
                ShowGetTime.SetActive(true);
                break;
        }
    }

    public void OnSortCamp()
    {
        OnSort(SelectSort.CAMP);
    }

    public void OnSortTotal()
    {
        OnSort(SelectSort.TOTIAL_ABILITY);
    }

    public void OnSortStar()
    {
        OnSort(SelectSort.STAR);
    }

    public void OnSortGetTime()
    {
        OnSort(SelectSort.GET_TIME);
    }

    private void OnSort(SelectSort type)
    {
        UpdateSortBtn(type);
        // With no panel set, only the shown option changes and the stage stays open.
        if (_panel != null)
        {
            _panel.OnSort(type);
            OnCanel();
        }

    }

    public void OnCanel()
    {
        if (_panel != null)
        {
            // Called after OnSort, so the panel applies the chosen order before this stage is
            // hidden.
            _panel.OnSortCard();
        }
        CoroutineEx.StartCoroutine(StageManager.HideStage(SID.SortCardPanel));
    }
    #endregion
}

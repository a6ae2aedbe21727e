/*
 * Pager widget. Four buttons request the first, previous, next or last page. ChangePage clamps the
 * target to 1..TotalPage, writes the current/total label and disables the buttons that could not
 * move. It fires OnPageChanged only for button clicks, so setting CurrentPage or TotalPage from
 * code updates the view without raising the event.
 */
using System;

using DG.Tweening;

using Engine;
using UnityEngine;
using UI = UnityEngine.UI;

/// <summary>
/// 頁選擇器
/// </summary>
public class SeasonPageSelector : MonoBehaviour
{
    [Serializable]
    public class OnPageChangedEvent : UnityEngine.Events.UnityEvent<int> { }

    #region Inspector

    [HeavyDutyInspector.Comment("按鈕-第一頁",HeavyDutyInspector.CommentType.Info)]
    public UI.Button BtnFirst;

    [HeavyDutyInspector.Comment("按鈕-上一頁", HeavyDutyInspector.CommentType.Info)]
    public UI.Button BtnPrev;

    [HeavyDutyInspector.Comment("按鈕-下一頁", HeavyDutyInspector.CommentType.Info)]
    public UI.Button BtnNext;

    [HeavyDutyInspector.Comment("按鈕-最後一頁", HeavyDutyInspector.CommentType.Info)]
    public UI.Button BtnLast;

    [HeavyDutyInspector.Comment("頁數/總頁數",HeavyDutyInspector.CommentType.Info)]
    public UI.Text TxPage;

    [HeavyDutyInspector.Comment("當頁面切換時", HeavyDutyInspector.CommentType.Info)]
    public OnPageChangedEvent OnPageChanged = new OnPageChangedEvent();

    #endregion

    public int CurrentPage
    {
        get { return _currentPage; }
        // Goes through ChangePage's clamping, so setting 0 gives page 1. No OnPageChanged is
        // raised.
        set { if (_currentPage != value) ChangePage(value, false); }
    }
    public int TotalPage
    {
        get { return _totalPage; }
        set
        {
            if (_totalPage == value) return;

            // The total never drops below 1; for example, 0 becomes 1. The current page is
            // re-clamped, so with page 5 shown and a new total of 3 the view moves to page 3
            // without an event.
            _totalPage = value > 1 ? value : 1;
            ChangePage(_currentPage, false);
        }
    }

    private int _currentPage = 1;
    /// <summary>
    /// Default total used until a caller sets TotalPage.
    /// </summary>
    private int _totalPage = 10;

    #region Unity Events

    void Awake()
    {
        BtnFirst.GetComponent<UI.Button>().onClick.AddListener(() => { ChangePage(1, true); });
        // At page 1 this asks for page 0, which ChangePage clamps back to 1, although the button
        // is disabled there anyway.
        BtnPrev.GetComponent<UI.Button>().onClick.AddListener(() => { ChangePage(_currentPage - 1, true); });
        BtnNext.GetComponent<UI.Button>().onClick.AddListener(() => { ChangePage(_currentPage + 1, true); });
        BtnLast.GetComponent<UI.Button>().onClick.AddListener(() => { ChangePage(_totalPage, true); });

        ChangePage(_currentPage, false);
    }
    void OnDestroy()
    {
        BtnFirst.GetComponent<UI.Button>().onClick.RemoveAllListeners();
        BtnPrev.GetComponent<UI.Button>().onClick.RemoveAllListeners();
        BtnNext.GetComponent<UI.Button>().onClick.RemoveAllListeners();
        BtnLast.GetComponent<UI.Button>().onClick.RemoveAllListeners();
    }

    #endregion

    #region Private Method

    private void ChangePage(int nextPage, bool fireEvent)
    {
        if (nextPage < 1) nextPage = 1;
        if (nextPage > _totalPage) nextPage = _totalPage;

        _currentPage = nextPage;

        TxPage.text = "{1} / {2}".ExCombineString(CurrentPage, TotalPage);

        // With a single page both flags are true, so all four buttons are disabled.
        bool isFirst = (_currentPage == 1);
        bool isLast = (_currentPage == _totalPage);

        BtnFirst.interactable = !isFirst;
        BtnPrev.interactable = !isFirst;
        BtnNext.interactable = !isLast;
        BtnLast.interactable = !isLast;

        if (fireEvent) OnPageChanged.Invoke(CurrentPage);
    }

    #endregion
}

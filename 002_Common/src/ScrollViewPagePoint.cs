/*
 * Keeps page dots in step with a paging scroll view: the first pageNum sub points stand for the
 * pages, and the main point is moved onto the current page's sub point. Initialize checks the
 * references and the count before calling SetPage; page changes then arrive through OnScrollEvent
 * or GoToPage, and every move is deferred one frame by the same coroutine.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 滑動頁面的頁面提示點
/// </summary>
public class ScrollViewPagePoint : MonoBehaviour
{
    /// <summary>
    /// 設定當前頁面的顯示圖式
    /// </summary>
    [HeavyDutyInspector.Comment("當前頁面的圖式", HeavyDutyInspector.CommentType.Info)]
    public GameObject _mainPoint;

    /// <summary>
    /// 設定其他頁面的顯示圖式
    /// </summary>
    [HeavyDutyInspector.Comment("其他頁面的圖式(數量記得要和ScrollView的Page數量相等)", HeavyDutyInspector.CommentType.Info)]
    public GameObject[] _subPoints;

    private int _pageNum;

    public bool Initialize(int pageNum)
    {
        if (_mainPoint == null || _subPoints == null)
        {
            DebugEx.LogError("_mainPoint == null || _subPoints == null");
            return false;
        }

        // A count equal to the array length passes; 4 pages with 3 sub points returns false.
        if (pageNum > _subPoints.Length)
        {
            DebugEx.LogError("pageNum > _subPoints.Length");
            return false;
        }

        SetPage(pageNum);

        return true;
    }

    /// <summary>
    /// 要讓他event事件觸發MainPoint的位置
    /// </summary>
    /// <param name="evt"></param>
    public void OnScrollEvent(ScrollViewPageEvent evt)
    {
        switch (evt.State)
        {
            case ScrollViewPageState.GoNextPage:
            case ScrollViewPageState.GoLastPage:
            case ScrollViewPageState.GoAssignPage:
            {
                StartCoroutine(DelaySetMainPointPos(evt.CurrentPage));
                break;
            }
        }
    }

    public void SetPage(int pageNum)
    {
        _pageNum = pageNum;
        for (int index = 0; index < _subPoints.Length; index++)
        {
            // With 2 pages and 4 sub points, only indexes 0 and 1 are shown; 0 pages also hides
            // the main point below.
            _subPoints[index].SetActive(index < pageNum);
        }

        _mainPoint.SetActive(pageNum > 0);

        if (_mainPoint.activeSelf)
        {
            StartCoroutine(DelaySetMainPointPos(0));
        }
    }

    public void GoToPage(int nowNum)
    {
        StartCoroutine(DelaySetMainPointPos(nowNum));
    }

    private IEnumerator DelaySetMainPointPos(int pos)
    {
        // Waits one frame, so the copied position is the sub point's position on the next frame.
        yield return null;
        _mainPoint.transform.localPosition = _subPoints[pos].transform.localPosition;
    }
}

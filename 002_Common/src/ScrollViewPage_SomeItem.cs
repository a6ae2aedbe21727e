/*
 * Pages horizontally through pageNum pages with a ScrollRect while only three panel copies exist:
 * the shown page and one on each side. The content RectTransform is moved by whole viewport
 * widths, and on each turn the panel leaving one side is rotated to the other and given the index
 * of the page it now stands for. Drags and button calls change _currentPage and _offsetCount;
 * Update then eases the content toward that offset and dispatches STOP once it settles. Initialize
 * must run first, since it finds the ScrollRect, measures the view and clones the panels.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// 在UnityEditor網頁界面的建立
/// ScrollView       UI->Scroll View
/// ScrollView-Content       UI->panal    並在上面加上(HorizontalLayoutGroup)
/// </summary>
/// 滑動顯示區域必須在上面再加上一個滑動控制  ScrollRect
/// panal 也需要加上Image 及 Button ，我的ScrollView架構下必須按下後才能去觸發click及end
[RequireComponent(typeof(ScrollRect))]
[RequireComponent(typeof(RectTransform))]
public class ScrollViewPage_SomeItem : MonoBehaviour, IEventSystemHandler, IBeginDragHandler, IEndDragHandler
{
    [HeavyDutyInspector.Comment("設定頁面總數量", HeavyDutyInspector.CommentType.Info)]
    public int pageNum = 3;

    /// <summary>
    /// 立即執行
    /// </summary>
    [HeavyDutyInspector.Comment("立即執行", HeavyDutyInspector.CommentType.Info)]
    public bool RunStart;

    /// <summary>
    /// 設定頁面的換頁速度
    /// </summary>
    [HeavyDutyInspector.Comment("設定頁面的換頁速度,值愈大愈快", HeavyDutyInspector.CommentType.Info)]
    public int deltaTimeFrequency = 10;

    /// <summary>
    /// 快速換頁判定值
    /// </summary>
    [HeavyDutyInspector.Comment("設定頁面快速換頁判定值,值愈大判定距離愈長", HeavyDutyInspector.CommentType.Info)]
    public int deltaSide = 2;

    /// <summary>
    /// 被滑動的物件
    /// </summary>
    [HeavyDutyInspector.Comment("被滑動的物件, 每一頁都會是由這個物件Copy過來", HeavyDutyInspector.CommentType.Info)]
    public GameObject scrollItem;

    /// <summary>
    /// 往右按鈕
    /// </summary>
    [HeavyDutyInspector.Comment("往右按鈕(非必要)", HeavyDutyInspector.CommentType.Info)]
    public GameObject RightBtn;

    /// <summary>
    /// 往左按鈕
    /// </summary>
    [HeavyDutyInspector.Comment("往左按鈕(非必要)", HeavyDutyInspector.CommentType.Info)]
    public GameObject LeftBtn;

    /// <summary>
    /// 是否要循環
    /// </summary>
    [HeavyDutyInspector.Comment("是否要循環", HeavyDutyInspector.CommentType.Info)]
    public bool isLoop;

    /// <summary>
    /// 當前的頁面
    /// </summary>
    private int _currentPage = -1;

    /// <summary>
    /// 遊戲場景的高
    /// </summary>
    [HeavyDutyInspector.Comment("遊戲場景的高", HeavyDutyInspector.CommentType.Info)]
    public int StageHeight = 800;

    /// <summary>
    /// 設定小圓點
    /// </summary>
    [HeavyDutyInspector.Comment("增加目前頁面的小提示", HeavyDutyInspector.CommentType.Info)]
    public ScrollViewPagePoint scrollPoint;

    public int CurrentPage
    {
        get { return _currentPage; }
    }

    public bool Enabled
    {
        // Both properties use _scrollRect, which is only assigned in Initialize.
        get { return enabled && _scrollRect.enabled; }
        set { enabled = _scrollRect.enabled = value; }
    }

    private RectTransform _content;
    /// <summary>
    /// Found by the child name "content" on first use and cached, since Update reads it every
    /// frame.
    /// </summary>
    private RectTransform Content
    {
        get
        {
            if (_content == null)
            {
                _content = transform.FindChild("content").GetComponent<RectTransform>();
            }
            return _content;
        }
    }

    private ScrollRect _scrollRect;
    /// <summary>
    /// Width and height of this view's rect, measured once in Initialize; one page step is
    /// scrollRectRange.x.
    /// </summary>
    private Vector2 scrollRectRange;
    /// <summary>
    /// Left, centre and right panels; after SetPage and each turn, slot 1 holds the current page.
    /// </summary>
    private ScrollItemStruct[] _scrollItems = new ScrollItemStruct[3];
    /// <summary>
    /// Page widths the content is shifted left; in loop mode it is not wrapped like _currentPage,
    /// so it can go below zero or past pageNum - 1, and the content target is always -width ×
    /// _offsetCount.
    /// </summary>
    private int _offsetCount;
    private Action<ScrollViewPageEvent> _callback;
    /// <summary>
    /// True while Update should ease the content toward its target; a drag clears it so the
    /// ScrollRect moves freely.
    /// </summary>
    private bool isUpdate;
    /// <summary>
    /// False from a page turn until Update sees the content settle.
    /// </summary>
    private bool isStop = true;
    /// <summary>
    /// Start position of the template panel; its y is where visible side panels sit.
    /// </summary>
    private Vector2 scrollPos;

    void Awake()
    {
        // Without RunStart a caller must call Initialize itself.
        if (RunStart)
        {
            DebugEx.Log("立即執行滑動介面");
            Initialize(pageNum);
        }
    }

    public void Initialize(int MaxPage)
    {
        // Negative counts are clamped to zero.
        pageNum = MaxPage < 0 ? 0 : MaxPage;

        _scrollRect = this.transform.GetComponent<ScrollRect>();
        _scrollRect.horizontalScrollbar = null;
        _scrollRect.verticalScrollbar = null;

        scrollRectRange.x = this.transform.GetComponent<RectTransform>().rect.width;
        scrollRectRange.y = this.transform.GetComponent<RectTransform>().rect.height;
        for (int i = 0; i < _scrollItems.Length; i++)
        {
            _scrollItems[i] = new ScrollItemStruct();
        }

        //將預設的item放到content底下
        scrollItem.transform.parent = Content.transform;
        
        // The template becomes the left panel and two copies become centre and right, so all three
        // share its layout.
        _scrollItems[0].Panel = scrollItem;
        _scrollItems[1].Panel = Content.gameObject.ExAddChild(scrollItem);
        _scrollItems[2].Panel = Content.gameObject.ExAddChild(scrollItem);
        scrollPos.x = scrollItem.transform.localPosition.x;
        scrollPos.y = scrollItem.transform.localPosition.y;

        // The dot indicator is subscribed only if its own Initialize accepts pageNum.
        if (scrollPoint != null && scrollPoint.Initialize(pageNum))
        {
            AddCallback(scrollPoint.OnScrollEvent);
        }
        //一開始要設置page
        SetPage(0);
        UpdateBtnStatus();
    }

    /// <summary>
    /// 變更最大頁面數量
    /// </summary>
    /// <param name="max"></param>
    public void ResetMaxPage(int max)
    {
        pageNum = max < 0 ? 0 : max;
        if (scrollPoint != null)
        {
            // The indicator gets the raw max; if the current page no longer exists the view jumps
            // to the new last page, e.g. page 4 with max 3 goes to page 2, while max 0 makes
            // SetPage(-1) only log an error.
            scrollPoint.SetPage(max);
        }

        if (_currentPage >= max)
        {
            SetPage(max - 1);
        }
    }

    private void SetPage(int num)
    {
        if (num < 0)
        {
            DebugEx.LogError("SetScrollPage < 0");
            return;
        }
        _currentPage = num;
        // A direct jump resets the offset to the page number, dropping any loop-mode offset beyond
        // the page range.
        _offsetCount = _currentPage;

        SetScrollRange(num);

        // E.g. width 400 and page 2 put the content at x = -800, and the three panels at 400, 800
        // and 1200 around the shown slot.
        Content.localPosition = new Vector3(-scrollRectRange.x * _currentPage, 0, 0);
        float posX = Content.localPosition.x;
        var pos =new Vector3[]
        {
            new Vector3(-posX - scrollRectRange.x, scrollPos.y, 0),
            new Vector3(-posX,scrollPos.y,0),
            new Vector3(-posX + scrollRectRange.x,scrollPos.y, 0)
        };

        for (int i = 0; i < _scrollItems.Length; i++)
        {
            _scrollItems[i].Panel.transform.localPosition = pos[i];
            // Indexes wrap around pageNum, e.g. 5 pages at page 0 give 4, 0, 1; Math.Max avoids a
            // division by zero when pageNum is 0.
            _scrollItems[i].Index = (num + i - 1 + pageNum) % Math.Max(pageNum, 1);
        }

        //非循環滑動時,第一頁和最後一頁兩側的圖片要移開
        if (isLoop == false)
        {
            // Side panels are first reset to scrollPos.y, then lifted to y = StageHeight where no
            // page exists on that side.
            _scrollItems[0].Panel.transform.localPosition = new Vector3(_scrollItems[0].Panel.transform.localPosition.x, scrollPos.y, 0);
            _scrollItems[2].Panel.transform.localPosition = new Vector3(_scrollItems[2].Panel.transform.localPosition.x, scrollPos.y, 0);
            if (_currentPage == 0)
            {
                _scrollItems[0].Panel.transform.localPosition = new Vector3(_scrollItems[0].Panel.transform.localPosition.x, StageHeight, 0);
            }
            if (_currentPage == pageNum - 1)
            {
                _scrollItems[2].Panel.transform.localPosition = new Vector3(_scrollItems[2].Panel.transform.localPosition.x, StageHeight, 0);
            }
        }        
    }

    public void ToTargetPage(int num)
    {
        this.SetPage(num);
        this.UpdateBtnStatus();
        // Unlike SetPage alone, this also refreshes the buttons and notifies listeners.
        this.DispatchEvent(new ScrollViewPageEvent(ScrollViewPageState.GoAssignPage, _currentPage, this._scrollItems));
    }

    //設置總頁面的寬度，但是我們畫面只顯示一個寬度區域而已，所以我們可以一直簡單的操作換圖顯示
    private void SetScrollRange(int num)
    {
        // One width plus two per page up to num + 1, e.g. width 400 and num 1 gives 400 + 2 × 800
        // = 2000.
        var newSize = scrollRectRange.x + 2 *(scrollRectRange.x * (num + 1));
        Content.sizeDelta = new Vector2(newSize, scrollRectRange.y);
    }

    private void AddScrollRange()
    {
        // Grows by the same two widths per page that SetScrollRange uses.
        var newSize = Content.rect.width + 2 * scrollRectRange.x;
        Content.sizeDelta = new Vector2(newSize, scrollRectRange.y);
    }

    private void SubtractScrollRange()
    {
        var newSize = Content.rect.width - 2 * scrollRectRange.x;
        Content.sizeDelta = new Vector2(newSize, scrollRectRange.y);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        isUpdate = false;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // Set first so both a page turn and a short drag ease back to a page slot.
        isUpdate = true;
        
        //快速判斷是否要換圖
        if (eventData.delta.x > deltaSide)
        {
            this.OnLastPage();
        }
        else if (eventData.delta.x < -deltaSide)
        {
            this.OnNextPage();
        }
        else
        {
            //下面是判斷偏移值是否過大，是就轉圖換位置換圖，否則就固定在原始位置
            //當比較大的偏移就直接轉圖
            float delta = Content.localPosition.x - (-scrollRectRange.x * _offsetCount);
            // Otherwise a drag more than a quarter width from the target turns the page, e.g.
            // width 400 needs over 100 units; a shorter drag just eases back.
            if (delta > scrollRectRange.x / 4f)
            {
                this.OnLastPage();
            }
            else if (delta < -scrollRectRange.x / 4f)
            {
                this.OnNextPage();
            }
        }
    }

    private void Update()
    {
        if (Content != null)
        {
            //當他差距1時 會有一個字舞台上面的頁面 我們讓他固定在這個位置
            if (!isStop)
            {
                // Distance from the target slot; within one unit the content snaps exactly onto it
                // and STOP is dispatched once, as isStop stays set until the next turn.
                float delta = Content.localPosition.x - (-scrollRectRange.x * _offsetCount);
                if (delta < 1)
                {
                    if (delta > -1)
                    {
                        Content.localPosition = new Vector3(-scrollRectRange.x * _offsetCount, 0, 0);
                        DispatchEvent(new ScrollViewPageEvent(ScrollViewPageState.STOP, _currentPage, _scrollItems));
                        isStop = true;
                    }
                }
            }

            if (isUpdate)
            {
                // Each frame covers deltaTime × deltaTimeFrequency of the remaining distance, e.g.
                // 0.016 × 10, about 16%, so the motion slows as it nears the slot.
                Content.localPosition = Vector3.Lerp(Content.localPosition, new Vector3(-scrollRectRange.x * _offsetCount, 0, 0),
                    Time.deltaTime * deltaTimeFrequency);
            }
        }

    }

    public void ToLastPage()
    {
        // Button turns enable easing, since no drag will set it.
        isUpdate = true;
        this.OnLastPage();
    }

    private void OnLastPage()
    {
        _currentPage--;
        _offsetCount--;

        // Without looping the first page stays put and no event is sent; with looping it wraps to
        // the last page while _offsetCount keeps going below zero.
        if (_currentPage < 0)
        {
            if (isLoop == false)
            {
                _currentPage = 0;
                _offsetCount = 0;
                return;
            }
            _currentPage = pageNum - 1;
        }

        // Rotate right: the old right panel becomes the left one and is placed one width left of
        // the new centre.
        ScrollItemStruct temp = _scrollItems[2];
        _scrollItems[2] = _scrollItems[1];
        _scrollItems[1] = _scrollItems[0];
        _scrollItems[0] = temp;

        //需要判斷的是 _scrollItems[1].Panel.transform.localPosition.x當前頁面位置 - 目前總頁面寬度 (因為我們要位移一個畫面而已)
        _scrollItems[0].Panel.transform.localPosition =
            new Vector3(_scrollItems[1].Panel.transform.localPosition.x - scrollRectRange.x ,scrollPos.y, 0);
        // Adding pageNum keeps the modulus non-negative, e.g. 5 pages at page 0 give 4.
        _scrollItems[0].Index = (_currentPage - 1 + pageNum) % Math.Max(pageNum, 1);
        if (isLoop == false)
        {
            if (_currentPage == 0)
            {
                _scrollItems[0].Panel.transform.localPosition = new Vector3(_scrollItems[0].Panel.transform.localPosition.x, StageHeight, 0);
            }
        }
        // Content width follows the size of _offsetCount: moving away from zero adds two widths,
        // landing on zero resets, moving back toward zero removes two.
        if (_offsetCount < 0)
        {
            this.AddScrollRange();
        }
        else if (_offsetCount == 0)
        {
            this.SetScrollRange(0);
        }
        else
        {
            SubtractScrollRange();
        }

        this.UpdateBtnStatus();
        DispatchEvent(new ScrollViewPageEvent(ScrollViewPageState.GoLastPage, _currentPage, this._scrollItems));

        // Arms the settle check in Update.
        isStop = false;
    }

    public void ToNextPage()
    {
        isUpdate = true;
        this.OnNextPage();
    }

    private void OnNextPage()
    {
        _currentPage++;
        _offsetCount++;

        // Mirrors OnLastPage: clamped at the last page without looping, otherwise wraps to page 0
        // while _offsetCount keeps rising.
        if (_currentPage >= pageNum)
        {
            if (isLoop == false)
            {
                _currentPage = pageNum - 1;
                _offsetCount = pageNum - 1;
                return;
            }
            _currentPage = 0;
        }

        // Rotate left: the old left panel becomes the right one, one width right of the new
        // centre.
        ScrollItemStruct temp = _scrollItems[0];
        _scrollItems[0] = _scrollItems[1];
        _scrollItems[1] = _scrollItems[2];
        _scrollItems[2] = temp;

        _scrollItems[2].Panel.transform.localPosition =
            new Vector3(_scrollItems[1].Panel.transform.localPosition.x + scrollRectRange.x, scrollPos.y,0);
        // No pageNum is added here, since _currentPage + 1 is never negative.
        _scrollItems[2].Index = (_currentPage + 1) % Math.Max(pageNum, 1);
        if (isLoop == false)
        {
            if (_currentPage == pageNum - 1)
            {
                _scrollItems[2].Panel.transform.localPosition = new Vector3(_scrollItems[2].Panel.transform.localPosition.x, StageHeight, 0);
            }
        }
        // Mirror of OnLastPage: a negative offset moving up shrinks the content, a positive one
        // grows it.
        if (_offsetCount < 0)
        {
            this.SubtractScrollRange();
        }
        else if (_offsetCount == 0)
        {
            this.SetScrollRange(0);
        }
        else
        {
            this.AddScrollRange();
        }

        this.UpdateBtnStatus();
        DispatchEvent(new ScrollViewPageEvent(ScrollViewPageState.GoNextPage, _currentPage, this._scrollItems));
        isStop = false;
    }

    public void OnRight()
    {
        this.ToNextPage();
    }

    public void OnLeft()
    {
        this.ToLastPage();
    }

    public void UpdateBtnStatus()
    {
        // Both buttons are shown, then hidden at the ends; with one page both are hidden, and
        // looping does not change this.
        if (RightBtn != null)
            RightBtn.SetActive(true);

        if (LeftBtn != null)
            LeftBtn.SetActive(true);

        if (_currentPage == 0 && LeftBtn != null)
            LeftBtn.SetActive(false);

        if (_currentPage == pageNum - 1 && RightBtn != null)
            RightBtn.SetActive(false);


        if (scrollPoint != null)
        {
            // Keeps the dot indicator on the current page.
            scrollPoint.GoToPage(_currentPage);
        }
    }

    //透過外面來設置是否要觸發滑動事件
    public void AddCallback(Action<ScrollViewPageEvent> callback)
    {
        // Listeners are multicast: one added twice runs twice, and each removal drops one
        // occurrence.
        _callback += callback;
    }

    public void RemoveCallback(Action<ScrollViewPageEvent> callback)
    {
        _callback -= callback;
    }

    private void DispatchEvent(ScrollViewPageEvent data)
    {
        if (_callback != null)
            _callback(data);
    }
}

/*
 * Lays out a large virtual grid of ChildCount cells inside a ScrollRect while keeping only the
 * child views needed near the visible area. The CalculateLayoutInput methods report the full grid
 * size, which the required ContentSizeFitter uses to size the content. SetLayoutVertical also runs
 * on every scroll change. It finds the visible block of cells, releases children that left it, and
 * binds free or newly instantiated views to the visible indices. It then parks the remaining views
 * far outside the view. _childMap and _indexMap hold the index-to-view binding in both directions,
 * and new bindings are reported through OnChildIndexChanged on the next Update. Every setting
 * change goes through ForceUpdate, which drops all bindings and the cached visible window so that
 * the next pass rebinds everything.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using HeavyDutyInspector;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The fitter turns the min and preferred sizes set in the CalculateLayoutInput methods into the
/// content's actual size.
/// </summary>
[RequireComponent(typeof(ContentSizeFitter))]
public class InfiniteLayoutGroup : LayoutGroup
{
    /// <summary>
    /// When set, each axis is at least the parent's size, and the grid is placed within the extra
    /// space according to childAlignment.
    /// </summary>
    [Comment("容器大小不小於父容器", CommentType.Info)]
    public bool MinSizeAsParent;

    public enum Axis
    {
        Horizontal = 0,
        Vertical = 1
    }

    public enum Corner
    {
        UpperLeft = 0,
        UpperRight = 1,
        LowerLeft = 2,
        LowerRight = 3
    }

    public enum ConstraintEnum
    {
        FixedColumnCount = 0,
        FixedRowCount = 1
    }

    /// <summary>
    /// Instantiated only in play mode, and only when no released child is free for reuse.
    /// </summary>
    [Comment("子項目Prefab", CommentType.Info)]
    public GameObject ChildPerfab;

    [Comment("子項目大小", CommentType.Info)]
    [SerializeField]
    protected Vector2 _childSize = new Vector2(100, 100);

    [Comment("子項目數量", CommentType.Info)]
    [SerializeField]
    protected int _childCount = 1;

    [Comment("子項目間距", CommentType.Info)]
    [SerializeField]
    protected Vector2 _spacing = Vector2.zero;

    [Comment("子項目排列起始位置", CommentType.Info)]
    [SerializeField]
    protected Corner _startCorner = Corner.UpperLeft;

    [Comment("子項目排列方向", CommentType.Info)]
    [SerializeField]
    protected Axis _startAxis = Axis.Horizontal;

    [Comment("約束行或列的數量", CommentType.Info)]
    [SerializeField]
    protected ConstraintEnum _constraint = ConstraintEnum.FixedRowCount;

    /// <summary>
    /// Number of rows or columns being fixed; read through ConstraintCount, which raises values
    /// below 1 to 1.
    /// </summary>
    [Comment("約束數量", CommentType.Info)]
    [SerializeField]
    protected int _constraintCount = 1;

    /// <summary>
    /// Raised with the data index and the view each time a view is newly bound to an index, so
    /// handlers can fill the view with that item.
    /// </summary>
    [Comment("子項目的Index變更事件", CommentType.Info)]
    public OnChildIndexChangedEvent OnChildIndexChanged = new OnChildIndexChangedEvent();

    [Serializable]
    public class OnChildIndexChangedEvent : UnityEvent<int, GameObject>
    {

    }

    /// <summary>
    /// Parked children are placed this many cells beyond the grid so they fall outside the visible
    /// window.
    /// </summary>
    private static readonly int INVISIBLE_OFFSET = 1000;
    private ScrollRect _scrollRect;
    /// <summary>
    /// Nearest ScrollRect on this object or its parents; while none is found, each access searches
    /// again.
    /// </summary>
    private ScrollRect scrollRect
    {
        get
        {
            if(_scrollRect == null)
            {
                _scrollRect = GetComponentInParent<ScrollRect>();
            }
            return _scrollRect;
        }
    }

    private RectTransform _parentRect;
    private RectTransform parentRect
    {
        get
        {
            if(_parentRect == null)
            {
                _parentRect = transform.parent as RectTransform;
            }
            return _parentRect;
        }
    }

    public Vector2 ChildSize
    {
        get
        {
            return _childSize;
        }

        set
        {
            // Clearing the bindings first makes a changed setting rebind every cell. SetProperty
            // then stores the value and marks the layout dirty only when the value differs.
            ForceUpdate();
            SetProperty(ref _childSize, value);
        }
    }

    public ConstraintEnum Constraint
    {
        get
        {
            return _constraint;
        }

        set
        {
            ForceUpdate();
            SetProperty(ref _constraint, value);
        }
    }

    public int ConstraintCount
    {
        get
        {
            // Clamp(v, 1, v) gives 1 for any v below 1 and v otherwise, so the divisions by
            // ConstraintCount never divide by zero.
            return Mathf.Clamp(_constraintCount, 1, _constraintCount);
        }

        set
        {
            ForceUpdate();
            SetProperty(ref _constraintCount, value);
        }
    }

    public int ChildCount
    {
        get
        {
            // Negative counts read as 0.
            return Mathf.Clamp(_childCount, 0, _childCount);
        }

        set
        {
            ForceUpdate();
            SetProperty(ref _childCount, value);
        }
    }

    public Vector2 Spacing
    {
        get
        {
            return _spacing;
        }

        set
        {
            ForceUpdate();
            SetProperty(ref _spacing, value);
        }
    }

    public Axis StartAxis
    {
        get
        {
            return _startAxis;
        }

        set
        {
            ForceUpdate();
            SetProperty(ref _startAxis, value);
        }
    }

    public Corner StartCorner
    {
        get
        {
            return _startCorner;
        }

        set
        {
            ForceUpdate();
            SetProperty(ref _startCorner, value);
        }
    }

    protected override void OnEnable()
    {
        // Bindings are cleared before enabling, so the first layout pass after enable rebinds
        // every cell.
        ForceUpdate();
        base.OnEnable();
        // Scroll tracking is hooked only in play mode; outside it, every child is laid out
        // instead.
        if (Application.isPlaying)
        {
            if (scrollRect)
            {
                scrollRect.onValueChanged.AddListener(OnScrollRectValueChanged);
            }
        }
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        if (Application.isPlaying)
        {
            if (scrollRect)
            {
                scrollRect.onValueChanged.RemoveListener(OnScrollRectValueChanged);
            }
        }
    }

    /// <summary>
    /// Scrolling reruns positioning directly; the pass returns early while the visible window is
    /// unchanged.
    /// </summary>
    private void OnScrollRectValueChanged(Vector2 value)
    {
        SetLayoutVertical();
    }

    public override void CalculateLayoutInputHorizontal()
    {
        if (!Application.isPlaying)
        {
            // In the editor the driven-property tracker is reset here and refilled for each child
            // in SetLayoutVertical.
            m_Tracker.Clear();
        }
        if (!gameObject.activeInHierarchy)
        {
            return;
        }

        int horizontalCount = 0;
        switch (_constraint)
        {
            case ConstraintEnum.FixedColumnCount:
                horizontalCount = Mathf.Min(ConstraintCount, ChildCount);
                break;
            case ConstraintEnum.FixedRowCount:
                // The 0.001 keeps exact divisions from rounding up. For example, 9 children in 3
                // rows gives 2.999, so 3 columns, while 10 in 3 rows gives 3.332, so 4 columns.
                horizontalCount = Mathf.CeilToInt(ChildCount * 1.0f / ConstraintCount - 0.001f);
                break;
        }
        // Width is padding plus n cells plus n-1 gaps; 4 columns of 100 with spacing 10 and no
        // padding give 430.
        float width = padding.horizontal + (ChildSize.x + Spacing.x) * horizontalCount - Spacing.x;
        if(MinSizeAsParent)
        {
            float p = Mathf.Abs(parentRect.rect.width);
            if(width < p)
            {
                width = p;
            }
        }

        // Min and preferred are equal and flexible is -1, so the fitter uses exactly this width.
        SetLayoutInputForAxis(width, width, -1, 0);
    }

    public override void CalculateLayoutInputVertical()
    {
        if (!gameObject.activeInHierarchy)
        {
            return;
        }

        int verticalCount = 0;
        switch (_constraint)
        {
            case ConstraintEnum.FixedColumnCount:
                // Same sizing as the horizontal pass, with rows and columns swapped.
                verticalCount = Mathf.CeilToInt(ChildCount * 1.0f / ConstraintCount - 0.001f);
                break;
            case ConstraintEnum.FixedRowCount:
                verticalCount = Mathf.Min(ConstraintCount, ChildCount);
                break;
        }
        float height = padding.vertical + (ChildSize.y + Spacing.y) * verticalCount - Spacing.y;
        if (MinSizeAsParent)
        {
            float p = Mathf.Abs(parentRect.rect.height);
            if (height < p)
            {
                height = p;
            }
        }

        SetLayoutInputForAxis(height, height, -1, 1);
    }

    public void ForceUpdate()
    {
        _hasEvent = false;
        _eventParams.Clear();
        _childMap.Clear();
        _indexMap.Clear();
        _lastShowX = int.MinValue;
        _lastShowY = int.MinValue;
        _lastShowW = int.MinValue;
        _lastShowH = int.MinValue;
        SetDirty();
    }

    Dictionary<RectTransform, int> _indexMap = new Dictionary<RectTransform, int>();
    Dictionary<int, RectTransform> _childMap = new Dictionary<int, RectTransform>();
    Queue<RectTransform> _outChildren = new Queue<RectTransform>();

    int _lastShowX = int.MinValue;
    int _lastShowY = int.MinValue;
    int _lastShowW = int.MinValue;
    int _lastShowH = int.MinValue;

    List<RectTransform> _eventParams = new List<RectTransform>();
    bool _hasEvent = false;

    /// <summary>
    /// Index events are raised here, after layout, not during binding. Each queued view is reported
    /// with the index it holds now, and views that were destroyed or unbound since being queued are
    /// skipped.
    /// </summary>
    private void Update()
    {
        if(_hasEvent)
        {
            for (int i = 0, cnt = _eventParams.Count; i < cnt; ++i)
            {
                RectTransform rt = _eventParams[i];
                // Skips views destroyed since they were queued and views that left the maps after
                // being queued.
                int idx;
                if(rt != null && _indexMap.TryGetValue(rt, out idx))
                {
                    OnChildIndexChanged.Invoke(idx, rt.gameObject);
                }
            }
            _eventParams.Clear();
            _hasEvent = false;
        }
    }

    /// <summary>
    /// Left empty on purpose. All positioning happens in SetLayoutVertical, which the layout system
    /// runs after the horizontal pass and which scrolling also calls.
    /// </summary>
    public override void SetLayoutHorizontal()
    {

    }

    public override void SetLayoutVertical()
    {
        if (!gameObject.activeInHierarchy)
        {
            return;
        }
        int horizontalCount = 0; // 横向一行显示
        int verticalCount = 0;   // 纵向一行显示
        if(ChildCount > 0)
        {
            switch (_constraint)
            {
                case ConstraintEnum.FixedColumnCount:
                    horizontalCount = Mathf.Min(ConstraintCount, ChildCount);
                    // With 3 fixed columns and 10 children this gives 3 columns and ceil(3.333 -
                    // 0.001) = 4 rows.
                    verticalCount = Mathf.CeilToInt(ChildCount * 1.0f / horizontalCount - 0.001f);
                    break;
                case ConstraintEnum.FixedRowCount:
                    verticalCount = Mathf.Min(ConstraintCount, ChildCount);
                    horizontalCount = Mathf.CeilToInt(ChildCount * 1.0f / verticalCount - 0.001f);
                    break;
            }
        }

        // Outside play mode, or with no ScrollRect, this zero-size rect stays at float.MinValue.
        // No child then passes the overlap test, so all children are released and dealt again in
        // child order to the cells.
        Rect scrollRectWorld = new Rect(float.MinValue, float.MinValue, 0, 0);

        // 取得容器的世界坐标
        Rect selfWorldRect = GetWorldRect(rectTransform);

        Vector2 worldScale = rectTransform.lossyScale;
        // Cell pitch in world units, because every overlap test compares world rects.
        float cellWidth = (ChildSize.x + Spacing.x) * worldScale.x;
        float cellHeight = (ChildSize.y + Spacing.y) * worldScale.y;
        float startX = 0;
        float startY = 0;
        // 设定为父容器的大小
        if (MinSizeAsParent)
        {
            float width = (padding.horizontal + (ChildSize.x + Spacing.x) * horizontalCount - Spacing.x) * worldScale.x;
            float height = (padding.vertical + (ChildSize.y + Spacing.y) * verticalCount - Spacing.y) * worldScale.y;
            float absWidth = Mathf.Abs(selfWorldRect.width);
            float absHeight = Mathf.Abs(selfWorldRect.height);
            // childAlignment runs from UpperLeft to LowerRight row by row. So %3 gives the column
            // and /3 gives the row, each taken as 0, 0.5 or 1 of the slack. For example,
            // MiddleCenter (4) gives 0.5 and 0.5, which centres the grid in the extra space.
            startX = selfWorldRect.x + (absWidth - width) * ((int)childAlignment % 3 * 0.5f) + padding.left * worldScale.x;
            startY = selfWorldRect.y - (absHeight - height) * ((int)childAlignment / 3 * 0.5f) - padding.top * worldScale.y;
        }
        else
        {
            startX = selfWorldRect.x + padding.left * worldScale.x;
            startY = selfWorldRect.y - padding.top * worldScale.y;

        }

        int showIndexX = -1;    // 显示区域索引的X（横向排）
        int showIndexY = -1;    // 显示区域索引的Y（纵向排）
        int showCountX = 0;     // 横向显示数量
        int showCountY = 0;     // 纵向显示数量
        if(!Application.isPlaying || scrollRect == null)
        {
            showIndexX = 0;
            showIndexY = 0;
            showCountX = horizontalCount;
            showCountY = verticalCount;
        }
        else
        {
            scrollRectWorld = GetWorldRect(scrollRect.GetComponent<RectTransform>());
            // Widening the view by 20% of a cell on each side binds cells slightly before they
            // scroll into sight.
            float offsetX = ChildSize.x * worldScale.x * 0.2f;
            float offsetY = ChildSize.y * worldScale.y * 0.2f;
            scrollRectWorld.x -= offsetX;       // 左侧扩大其他（0.1f不够）
            scrollRectWorld.y += offsetY;       // 上侧扩大20%
            scrollRectWorld.width += offsetX * 2f; // 向左右两侧扩大其他（0.1f不够）
            scrollRectWorld.height -= offsetY * 2f; // 向上下两侧扩大20%
            // Scans rows from the top. The first row with any overlapping cell gives the first
            // visible column and the number of its visible cells, and the scan stops there with
            // one row counted.
            for (int iy = 0; iy < verticalCount; ++iy)
            {
                for (int ix = 0; ix < horizontalCount; ++ix)
                {
                    float tx = startX + cellWidth * ix;
                    float ty = startY - cellHeight * iy;
                    if(scrollRectWorld.Overlaps(new Rect(tx, ty, ChildSize.x * worldScale.x, -ChildSize.y * worldScale.y), true))
                    {
                        if (showIndexX == -1)
                        {
                            showIndexX = ix;
                            showIndexY = iy;
                        }
                        ++showCountX;
                    }
                }
                if(showCountX > 0)
                {
                    ++showCountY;
                    break;
                }
            }

            // 算出纵向的显示个数
            if(showCountY > 0)
            {
                float tx = startX + cellWidth * showIndexX;
                // Counts further rows in the first visible column until one falls outside. The
                // window is then showCountX columns by showCountY rows, starting at (showIndexX,
                // showIndexY).
                for(int iy = showIndexY + 1; iy < verticalCount; ++iy)
                {
                    float ty = startY - cellHeight * iy;
                    if (scrollRectWorld.Overlaps(new Rect(tx, ty, ChildSize.x * worldScale.x, -ChildSize.y * worldScale.y), true))
                    {
                        ++showCountY;
                    }
                    else
                    {
                        break;
                    }
                }
            }

            // 显示区域没有发生改变，忽略
            if(showIndexX == _lastShowX && showIndexY == _lastShowY && showCountX == _lastShowW && showCountY == _lastShowH)
            {
                return;
            }

            // 记录显示区域
            _lastShowX = showIndexX;
            _lastShowY = showIndexY;
            _lastShowW = showCountX;
            _lastShowH = showCountY;
        }

        // 取得不在显示区域内的对象
        _outChildren.Clear();
        // A child is released if its position in the child list is past ChildCount, if it has no
        // index, or if it has left the widened view. Releasing removes it from both maps, which
        // keeps them exact inverses of each other.
        for(int i = 0, cnt = rectTransform.childCount; i < cnt; ++i)
        {
            RectTransform c = rectTransform.GetChild(i) as RectTransform;
            if (!Application.isPlaying)
            {
                // Marks each child's anchors, position and size as driven by this group, so the
                // editor shows them as controlled.
                m_Tracker.Add(this, c, DrivenTransformProperties.AnchoredPositionX | DrivenTransformProperties.AnchoredPositionY |
                                        DrivenTransformProperties.AnchorMinX | DrivenTransformProperties.AnchorMaxX | DrivenTransformProperties.SizeDeltaX |
                                        DrivenTransformProperties.AnchorMinY | DrivenTransformProperties.AnchorMaxY | DrivenTransformProperties.SizeDeltaY);
            }
            // 超过设定范围 或 不在显示区域
            if ( i >= ChildCount || !_indexMap.ContainsKey(c) || !scrollRectWorld.Overlaps(GetWorldRect(c), true))
            {
                // 超过范围的需要删除索引
                if (_indexMap.ContainsKey(c))
                {
                    int k = _indexMap[c];
                    _indexMap.Remove(c);
                    _childMap.Remove(k);
                }
                _outChildren.Enqueue(c);
            }
        }

        // 设定显示对象
        if(showCountX > 0 && showCountY > 0)
        {
            int key = 0;
            showCountX += showIndexX;
            showCountY += showIndexY;
            for (int iy = showIndexY; iy < showCountY; ++iy)
            {
                for (int ix = showIndexX; ix < showCountX; ++ix)
                {
                    key = GetChildIndex(ix, iy , horizontalCount, verticalCount);
                    // Skips cells in a partly filled last row or column, whose computed index lies
                    // beyond the data.
                    if (key >= _childCount)
                    {
                        continue;
                    }

                    // Converts the cell's world top-left corner to local space. y is negated
                    // because the Top inset is measured downward.
                    Vector3 p = rectTransform.InverseTransformPoint(startX + cellWidth * ix, startY - cellHeight * iy, 0);
                    p.y = -p.y;

                    RectTransform c = null;
                    // A bound cell keeps its view. An unbound cell first takes a released child
                    // and instantiates the prefab only when none is left, in play mode.
                    if (!_childMap.ContainsKey(key))    // 不在map中
                    {
                        // 没有可用的Child了
                        if(_outChildren.Count > 0)
                        {
                            c = _outChildren.Dequeue();
                        }
                        else if(Application.isPlaying && ChildPerfab != null)
                        {
                            c = (UnityEngine.Object.Instantiate(ChildPerfab) as GameObject).GetComponent<RectTransform>();
                            c.SetParent(rectTransform, false);
                            // Anchoring new views at the top-left corner lets the edge insets
                            // below place them.
                            c.anchorMin = Vector2.up;
                            c.anchorMax = Vector2.up;
                        }
                        if(c != null)
                        {
                            _childMap[key] = c;
                            _indexMap[c] = key;
                            if (Application.isPlaying)
                            {
                                // Only new bindings are queued; a view that keeps its index raises
                                // no event.
                                _hasEvent = true;
                                _eventParams.Add(c);
                            }
                        }
                    }
                    else    // 在map中
                    {
                        c = _childMap[key];
                    }
                    if (c != null)
                    {
                        c.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, p.x, ChildSize.x);
                        c.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, p.y, ChildSize.y);
                    }
                }
            }
        }

        // 隐藏不显示的对象
        if(_outChildren.Count > 0)
        {
            // Each leftover child gets its own cell far beyond the grid (column verticalCount +
            // 1000 + i, row horizontalCount + 1000), outside the widened view. It stays unbound,
            // so the next pass releases it again.
            int iy = verticalCount + INVISIBLE_OFFSET;
            float ty = startY - cellHeight * (horizontalCount + INVISIBLE_OFFSET);
            for (int i = 0, cnt = _outChildren.Count; i < cnt; ++i)
            {
                Vector3 p = rectTransform.InverseTransformPoint(startX + cellWidth * (iy + i), ty, 0);
                p.y = -p.y;
                RectTransform c = _outChildren.Dequeue();
                SetChildAlongAxis(c, 0, p.x, ChildSize.x);
                SetChildAlongAxis(c, 1, p.y, ChildSize.y);
            }
        }
    }

    /// <summary>
    /// Maps a grid cell to a data index counted from _startCorner along _startAxis. With 3 columns
    /// and 4 rows, UpperLeft/Horizontal turns (x=1, y=2) into 2*3+1 = 7. LowerRight/Vertical turns
    /// (0, 0) into (3-0-1)*4 + (4-0-1) = 11.
    /// </summary>
    int GetChildIndex(int x, int y, int horizontalCount, int verticalCount)
    {
        int key = 0;
        switch (_startCorner)
        {
            case Corner.UpperLeft:
                {
                    if (_startAxis == Axis.Horizontal)
                    {
                        key = y * horizontalCount + x;
                    }
                    else
                    {
                        key = x * verticalCount + y;
                    }
                }
                break;
            case Corner.UpperRight:
                {
                    if (_startAxis == Axis.Horizontal)
                    {
                        key = y * horizontalCount + (horizontalCount - x - 1);
                    }
                    else
                    {
                        key = (horizontalCount - x - 1) * verticalCount + y;
                    }
                }
                break;

            case Corner.LowerLeft:
                {
                    if (_startAxis == Axis.Horizontal)
                    {
                        key = (verticalCount - y - 1) * horizontalCount + x;
                    }
                    else
                    {
                        key = x * verticalCount + (verticalCount - y - 1);
                    }
                }
                break;

            case Corner.LowerRight:
                {
                    if (_startAxis == Axis.Horizontal)
                    {
                        key = (verticalCount - y - 1) * horizontalCount + (horizontalCount - x - 1);
                    }
                    else
                    {
                        key = (horizontalCount - x - 1) * verticalCount + (verticalCount - y - 1);
                    }
                }
                break;
        }
        return key;
    }

    /// <summary>
    /// Returns a world rect anchored at the top-left corner with a negative height, so it extends
    /// downward. The Overlaps calls pass allowInverse true to handle this.
    /// </summary>
    Rect GetWorldRect(RectTransform rectTransform)
    {
        Rect rect = rectTransform.rect;
        Vector3 p = rectTransform.TransformPoint(rect.x, rect.yMax, 0); 
        rect.x = p.x;
        rect.y = p.y;
        rect.width *= rectTransform.lossyScale.x;
        rect.height *= -rectTransform.lossyScale.y;
        return rect;
    }
}

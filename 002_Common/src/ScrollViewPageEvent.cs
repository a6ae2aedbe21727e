/// <summary>
/// 翻頁事件: what a paged scroll view did, the page it stands on and its three item panels.
/// </summary>
public class ScrollViewPageEvent
{
    public ScrollViewPageEvent(ScrollViewPageState state, int currentPage, ScrollItemStruct[] scrollItems)
    {
        State = state;
        CurrentPage = currentPage;
        ScrollItems = scrollItems;
    }

    public ScrollViewPageState State { get; private set; }

    public int CurrentPage { get; private set; }

    public ScrollItemStruct[] ScrollItems { get; private set; }
}

/// <summary>
/// What a paged scroll view did.
/// </summary>
public enum ScrollViewPageState
{
    GoAssignPage,
    GoLastPage,
    GoNextPage,
    STOP,
}

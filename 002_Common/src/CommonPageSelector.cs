/*
 * Pager bar with first, previous, next and last buttons over pages numbered from 1. Every move
 * goes through ChangePage, which clamps the page to 1..TotalPage, rewrites the label and disables
 * the buttons that cannot move further. Only button clicks make it send OnSendPageChangedMessage
 * up the hierarchy. Setting CurrentPage or TotalPage from code updates the view without sending
 * that message.
 */
using Engine.Utility;

using UnityEngine;
using UnityEngine.UI;

using HeavyDutyInspector;

public class CommonPageSelector : MonoBehaviour
{
    public static string ComonPrefabURL = "Prefab/UI/CommonPageSelector";

    [Comment("按鈕-第一頁", CommentType.Info)]
    public ButtonEx2 BtnFirst;
    [Comment("按鈕-上一頁", CommentType.Info)]
    public ButtonEx2 BtnPrev;
    [Comment("按鈕-下一頁", CommentType.Info)]
    public ButtonEx2 BtnNext;
    [Comment("按鈕-最後一頁", CommentType.Info)]
    public ButtonEx2 BtnLast;

    [Comment("頁數/總頁數", CommentType.Info)]
    public Text TxPage;

    private int _currentPage = 1;
    private int _totalPage = 1;
    /// <summary>
    /// 目前是第幾頁，index從1開始(第1頁)
    /// </summary>
    public int CurrentPage
    {
        get
        {
            return _currentPage;
        }

        set
        {
            if (_currentPage != value)
            {
                ChangePage(value, false);
            }
        }
    }

    /// <summary>
    /// 總共幾頁，index從1開始
    /// </summary>
    public int TotalPage
    {
        get
        {
            return _totalPage;
        }

        set
        {
            if (_totalPage != value)
            {
                // Totals below 1 become 1, and then the current page is clamped again: on page 5
                // with a new total of 3, ChangePage moves to page 3.
                _totalPage = value > 1 ? value : 1;
                ChangePage(_currentPage, false);
            }
        }
    }

    private void Awake()
    {
        // Listeners are added to the Button component of each ButtonEx2, and clicks pass fireEvent
        // true so ancestors are told about the change.
        BtnFirst.GetComponent<Button>().onClick.AddListener(() =>
        {
            ChangePage(1, true);
        });

        BtnPrev.GetComponent<Button>().onClick.AddListener(() =>
        {
            ChangePage(_currentPage - 1, true);
        });

        BtnNext.GetComponent<Button>().onClick.AddListener(() =>
        {
            ChangePage(_currentPage + 1, true);
        });

        BtnLast.GetComponent<Button>().onClick.AddListener(() =>
        {
            ChangePage(_totalPage, true);
        });

        // Starts on page 1 without notifying ancestors.
        ChangePage(1, false);
    }

    private void OnDestroy()
    {
        BtnFirst.GetComponent<Button>().onClick.RemoveAllListeners();
        BtnPrev.GetComponent<Button>().onClick.RemoveAllListeners();
        BtnNext.GetComponent<Button>().onClick.RemoveAllListeners();
        BtnLast.GetComponent<Button>().onClick.RemoveAllListeners();
    }

    private void ChangePage(int nextPage, bool fireEvent)
    {
        if (nextPage < 1)
        {
            nextPage = 1;
        }

        // The upper clamp runs last, so when _totalPage is 1 every request lands on page 1.
        if (nextPage > _totalPage)
        {
            nextPage = _totalPage;
        }

        _currentPage = nextPage;

        if (null != TxPage)
        {
            TxPage.text = StringExtension.ExCombineString("{1} / {2}", CurrentPage, TotalPage);
        }

        // With a single page both flags are true, so all four buttons end up disabled.
        bool isFirstPage = (_currentPage == 1);
        bool isLastPage = (_currentPage == _totalPage);
        BtnFirst.interactable = !isFirstPage;
        BtnPrev.interactable = !isFirstPage;
        BtnNext.interactable = !isLastPage;
        BtnLast.interactable = !isLastPage;

        if (fireEvent)
        {
            // 產生訊息　此message會自己往上丟,找到接受訊息的的物件才停
            OnPageChanged(CurrentPage);
        }
    }

    // 訊息發送
    private void OnPageChanged(int currentPage)
    {
        // 訊息給 keyname 為 OnSendPageChangedMessage 的物件
        SendMessageUpwards("OnSendPageChangedMessage", new object[] { currentPage }, SendMessageOptions.DontRequireReceiver);
    }
}

using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// Pager over zero-based page indexes, shown one-based in PageInfo. Each click handler plays a
/// click sound, moves currectPage, redraws through updateAll and then invokes btnClick. btnClick
/// has no null check, so it must be assigned before any click. Start leaves every button disabled
/// and the label set to "-" until SetTotalPage sets a count.
/// </summary>
public class PageSelector : MonoBehaviour
{
    public Button Btn_first;
    public Button Btn_pre;
    public Button Btn_next;
    public Button Btn_end;
    public Text PageInfo;

    public Action btnClick;

    public void Start()
    {
        ResetUI();
    }

    public void ResetUI()
    {
        if (null != Btn_end)
        {
            Btn_end.interactable = false;
        }

        if (null != Btn_next)
        {
            Btn_next.interactable = false;
        }

        if (null != Btn_pre)
        {
            Btn_pre.interactable = false;
        }

        if (null != Btn_first)
        {
            Btn_first.interactable = false;
        }

        PageInfo.text = "-";
    }

    /// <summary>
    /// Only the count changes and the current index is not moved; the label caps the shown page at
    /// the new count.
    /// </summary>
    public void SetTotalPage(int total)
    {
        maxPage = total;
        updateAll();
    }

    /// <summary> 當前第幾頁 </summary>
    public int currectPage { get; set; }
    /// <summary> 最大頁數 </summary>
    public int maxPage { get; set; }
    #region Button Event
    public void OnClickBtnEnd()
    {
        AudioManagerEx.Play(AudioID.Click1);

        // With maxPage 4 this jumps to index 3, shown as "4 / 4". With no pages it only lifts a
        // negative index to 0.
        if (maxPage > 0)
        {
            currectPage = maxPage - 1;
        }
        else if (currectPage < 0)
        {
            currectPage = 0;
        }
        updateAll();

        btnClick();
    }

    public void OnClickBtnNext()
    {
        AudioManagerEx.Play(AudioID.Click1);

        if (maxPage > 0)
        {
            currectPage++;
            // Clamping stops at the last index: from index 3 of 4 pages it stays at 3.
            if (currectPage >= maxPage)
            {
                currectPage = maxPage - 1;
            }
        }
        else if (currectPage < 0)
        {
            currectPage = 0;
        }
        updateAll();

        btnClick();
    }

    public void OnClickBtnFirst()
    {
        AudioManagerEx.Play(AudioID.Click1);

        currectPage = 0;

        updateAll();

        btnClick();
    }

    public void OnClickBtnPre()
    {
        AudioManagerEx.Play(AudioID.Click1);

        currectPage--;
        if (currectPage < 0)
        {
            currectPage = 0;
        }

        updateAll();

        btnClick();
    }
    #endregion

    private void updateAll()
    {
        UpdatePageInfo();
        UpdatePageBtn();
    }

    #region Update UI
    private void UpdatePageInfo()
    {
        if (null == PageInfo)
        {
            return;
        }

        // Index 2 shows as page 3. When the one-based page passes maxPage, as with index 0 and
        // maxPage 0, it is capped, giving "0 / 0".
        var printPage = currectPage + 1;
        PageInfo.text = string.Format("{0} / {1}", printPage > maxPage ? maxPage : printPage, maxPage);
    }

    private void UpdatePageBtn()
    {
        if (null != Btn_end)
        {
            Btn_end.interactable = true;
        }

        if (null != Btn_next)
        {
            Btn_next.interactable = true;
        }

        if (null != Btn_pre)
        {
            Btn_pre.interactable = true;
        }

        if (null != Btn_first)
        {
            Btn_first.interactable = true;
        }

        // All buttons are enabled first and then trimmed. With maxPage 0 or 1 both checks hold, so
        // every button ends disabled.
        if (currectPage <= 0)
        {
            if (null != Btn_first)
            {
                Btn_first.interactable = false;
            }

            if (null != Btn_pre)
            {
                Btn_pre.interactable = false;
            }
        }

        if (currectPage >= maxPage - 1)
        {
            if (null != Btn_next)
            {
                Btn_next.interactable = false;
            }

            if (null != Btn_end)
            {
                Btn_end.interactable = false;
            }
        }
    }
    #endregion
}

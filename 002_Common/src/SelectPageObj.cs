/*
 * Page navigation widget. It finds its four buttons and text label by child name and enables or
 * disables the back and forward buttons for a given page. Each button press becomes a click sound
 * plus an upward message, such as OnSendNextBtnMessage, for a parent component like SelectPanel to
 * handle.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectPageObj : MonoBehaviour
{
    private Button NextBtn;
    private Button LastBtn;
    private Button LastFinalBtn;
    private Button NextFinalBtn;
    private Text PageInfo;

    private void Awake()
    {
        // Binds by child name only the fields that are still null.
        if (NextBtn == null)
        {
            NextBtn = transform.ExBindComponent<Button>("Button_Next");
        }

        if (LastBtn == null)
        {
            LastBtn = transform.ExBindComponent<Button>("Button_Last");
        }

        if (LastFinalBtn == null)
        {
            LastFinalBtn = transform.ExBindComponent<Button>("Button_LastFinal");
        }

        if (NextFinalBtn == null)
        {
            NextFinalBtn = transform.ExBindComponent<Button>("Button_NextFinal");
        }

        if (PageInfo == null)
        {
            PageInfo = transform.ExBindComponent<Text>("Text");
        }
    }

    #region 設定
    /// <summary>
    /// 更新頁面資訊
    /// </summary>
    /// <param name="str"></param>
    public void UpdatePageInfo(string str)
    {
        PageInfo.text = str;
    }

    /// <summary>
    /// 更新頁面按鈕
    /// </summary>
    /// <param name="crtPage"></param>
    /// <param name="maxPage"></param>
    public void UpdatePageBtn(int crtPage, int maxPage)
    {
        // 初始化按鈕
        LastBtn.interactable = true;
        NextBtn.interactable = true;
        LastFinalBtn.interactable = true;
        NextFinalBtn.interactable = true;

        // crtPage counts from 0. With maxPage 3, page 0 disables both back buttons and page 2
        // disables both forward ones. With maxPage 0 or 1, page 0 disables all four.
        if (crtPage <= 0)
        {
            LastBtn.interactable = false;
            LastFinalBtn.interactable = false;
        }

        if (crtPage >= maxPage - 1)
        {
            NextBtn.interactable = false;
            NextFinalBtn.interactable = false;
        }
    }
    #endregion

    /// <summary>
    /// [NextBtn] 發送點選NextBtn的訊息
    /// </summary>
    public void OnSendNextBtn()
    {
        AudioManagerEx.Play(AudioID.Click1);

        // DontRequireReceiver means no error is raised when no parent handles the message.
        SendMessageUpwards("OnSendNextBtnMessage", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// [LastBtn] 發送點選LastBtn的訊息
    /// </summary>
    public void OnSendLastBtn()
    {
        AudioManagerEx.Play(AudioID.Click1);

        SendMessageUpwards("OnSendLastBtnMessage", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// [LastFinalBtn] 發送點選LastFinalBtn的訊息
    /// </summary>
    public void OnSendLastFinalBtn()
    {
        AudioManagerEx.Play(AudioID.Click1);

        SendMessageUpwards("OnSendLastFinalBtnMessage", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// [NextFinalBtn] 發送點選NextFinalBtn的訊息
    /// </summary>
    public void OnSendNextFinalBtn()
    {
        AudioManagerEx.Play(AudioID.Click1);

        SendMessageUpwards("OnSendNextFinalBtnMessage", SendMessageOptions.DontRequireReceiver);
    }
}

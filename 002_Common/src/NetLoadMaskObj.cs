/*
 * Shows overlay masks while network requests run and keeps a count so that overlapping requests
 * share one overlay. Awake publishes the static Instance, resets the count and subscribes to mask
 * events, and OnDestroy unsubscribes. Open events show the transparent or ball mask and add one to
 * the count. Close events subtract one, and both masks are hidden once the count reaches zero.
 */
using Engine.Net;
using UnityEngine;
using UnityEngine.UI;
using HeavyDutyInspector;
using Common.Settings;

public class NetLoadMaskObj : MonoBehaviour
{
    [Comment("透明遮罩", CommentType.Info)]
    public GameObject AlphaMask;

    [Comment("滾球遮罩", CommentType.Info)]
    public GameObject BallMask;

    public static NetLoadMaskObj Instance
    {
        get;
        private set;
    }

    public int MaskCount
    {
        get;
        private set;
    }

    void Awake()
    {
        Instance    = this;
        MaskCount   = 0;

        NetBaseEvent<NetMaskEvent>.AddCallback(OnNetMaskEvent);
    }

    void OnDestroy()
    {
        NetBaseEvent<NetMaskEvent>.RemoveCallback(OnNetMaskEvent);
    }

    public void ShowAlphaMask(Color? color = null)
    {
        // With no color given, the mask is clear yet still active.
        AlphaMask.GetComponent<Image>().color = color.HasValue ? color.Value : Color.clear;
        AlphaMask.SetActive(true);

        MaskCount++;
    }

    public void ShowBallMask()
    {
        BallMask.SetActive(true);

        MaskCount++;
    }

    public void HideMask()
    {
        // Two opens followed by one close keep the masks visible. The count is pinned at zero, so
        // extra closes do not go negative.
        MaskCount--;

        if (MaskCount <= 0)
        {
            AlphaMask.SetActive(false);
            BallMask.SetActive(false);

            MaskCount = 0;
        }
    }

    /// <summary>
    /// 接收遮罩事件
    /// </summary>
    /// <param name="data"></param>
    private void OnNetMaskEvent(NetMaskEvent data)
    {
        switch (data.EvtType)
        {
            case NetMaskEventType.OPEN:
            {
                switch (data.Data.MaskType)
                {
                    case NetMaskType.TYPE_1:
                        ShowAlphaMask((Color)data.Data.Param[0]);
                        break;
                    case NetMaskType.TYPE_2:
                        ShowBallMask();
                        break;
                }
            }
            break;
            case NetMaskEventType.CLOSE:
            {
                switch (data.Data.MaskType)
                {
                    case NetMaskType.TYPE_1:
                    case NetMaskType.TYPE_2:
                        HideMask();
                        break;
                }
            }
            break;
        }
    }

    /// <summary>
    /// 遮罩是否有啟動
    /// </summary>
    /// <returns></returns>
    public static bool IsMaskActive()
    {
        // Uses Instance with no null check, so it needs Awake to have run.
        return Instance.MaskCount > 0;
    }
}

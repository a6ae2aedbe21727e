/*
 * Shows a card's selection state with two frame overlays. SetStatus stores the card data, or null,
 * and UpdateObjStatus switches the focus and chosen frames to match its status.
 */
using Common.Data;
using Common.Players;
using Common.Players.Enums;
using DG.Tweening;
using Engine;
using UnityEngine;
using UI = UnityEngine.UI;

#region SeasonCardStatus

/// <summary>
/// 季賽卡片狀態
/// </summary>
public class StationCardStatus : MonoBehaviour
{
    #region Inspector

    [HeavyDutyInspector.Comment("Focus框", HeavyDutyInspector.CommentType.Info)]
    public UI.Image FocusImg;

    [HeavyDutyInspector.Comment("打勾壓黑選取框", HeavyDutyInspector.CommentType.Info)]
    public GameObject ChosenImg;

    [HeavyDutyInspector.Comment("成功特效", HeavyDutyInspector.CommentType.Info)]
    public Animator SuccessEffect;

    public ExploreCardStatus CardStatus { get; private set; }
    public ExploreCardStruct CardStruct { get; private set; }

    #endregion

    /// <summary>
    /// Passing null, the default, turns both frames off.
    /// </summary>
    public void SetStatus(ExploreCardStruct itemStruct = null)
    {
        CardStruct = itemStruct;
        UpdateObjStatus();
    }

    #region Events

    private void UpdateObjStatus()
    {
        if (CardStruct == null)
        {
            FocusImg.transform.gameObject.SetActive(false);
            ChosenImg.SetActive(false);
        }
        else
        {
            // ING shows the focus frame, SUCCESS shows the chosen frame, and NONE and SHOW_RRSULT
            // show neither.
            switch (CardStruct.CardStatus)
            {
                case ExploreCardStatus.NONE:
                    FocusImg.transform.gameObject.SetActive(false);
                    ChosenImg.SetActive(false);
                    break;

                case ExploreCardStatus.SUCCESS:
                    FocusImg.transform.gameObject.SetActive(false);
                    ChosenImg.SetActive(true);
                    CreateCardItem();
                    break;

                case ExploreCardStatus.ING:
                    FocusImg.transform.gameObject.SetActive(true);
                    ChosenImg.SetActive(false);
                    CreateCardItem();
                    break;

                case ExploreCardStatus.SHOW_RRSULT:
                    FocusImg.transform.gameObject.SetActive(false);
                    ChosenImg.SetActive(false);
                    CreateCardItem();
                    break;
            }
        }
    }

    #endregion

    #region Private

    private void CreateCardItem()
    {
        if (CardStruct == null)
        {
            return;
        }
    }
    #endregion

    #region 對外公開的效果處理
    public void PlayShowCard()
    {
    }
    public void PlaySuccessEffect()
    {
    }
    #endregion
}
#endregion

/*
 * Drives one card in a station flip grid. Initial places the card by its index, and OnClick asks
 * the station's adventure board to reveal it. SetDatas supplies the card data, and the visuals are
 * then driven by PlayCardStatus, which animates transitions, or UpdateCardStatus, which snaps the
 * animator and frames to the stored status. The face icon is built from CardStruct by
 * CreateCardItem and replaced on each rebuild, so CardStruct must be set before any step that
 * shows the face.
 */
using System;
using System.Collections;

using Common.Data;
using Common.Players.Enums;
using Engine.Stage;
using UnityEngine;
using UI = UnityEngine.UI;

/// <summary>
///  驛站牌卡物件
/// </summary>
public class StationCardObj : MonoBehaviour
{
    #region Inspector

    [HeavyDutyInspector.Comment("驛站控制器", HeavyDutyInspector.CommentType.Info)]
    public StationMainController _stationController;

    [HeavyDutyInspector.Comment("Focus框", HeavyDutyInspector.CommentType.Info)]
    public UI.Image FocusImg;

    [HeavyDutyInspector.Comment("打勾壓黑選取框", HeavyDutyInspector.CommentType.Info)]
    public GameObject ChosenImg;

    [HeavyDutyInspector.Comment("成功特效", HeavyDutyInspector.CommentType.Info)]
    public Animator SuccessEffect;

    [HeavyDutyInspector.Comment("卡片動畫機", HeavyDutyInspector.CommentType.Info)]
    public Animator CardAnimator;

    [HeavyDutyInspector.Comment("卡片容器", HeavyDutyInspector.CommentType.Info)]
    public GameObject CardContainer;

    public int Index { get; private set; }
    public ExploreCardStruct CardStruct { get; private set; }

    #endregion

    /// <summary>
    /// Face object currently under CardContainer. CreateCardItem replaces it and DestroyCardItem
    /// removes it.
    /// </summary>
    private GameObject ShowCardIcon;

    public void Initial(int index)
    {
        Index = index;
        gameObject.transform.localPosition = GetPositionByIndex();
        SuccessEffect.gameObject.SetActive(false);
    }

    public void OnClick()
    {
        // A card that already holds data counts as flipped and ignores further clicks.
        if (CardStruct != null)
        {
            DebugEx.Log("翻牌CardStruct 已存在:", Index);

            return;
        }

        // This runs before the Pair check, so it happens even when no reveal is sent.
        _stationController._stationAdventureBoard.CheckFinishFailAnima();

        // When Pair is zero, the reveal request is not sent.
        if (Datas.StationData.Pair == 0)
        {
            DebugEx.Log("翻牌次數已結束 ");
            return;
        }

        CoroutineEx.StartCoroutine(_stationController._stationAdventureBoard.AskingShowCard(Index));
    }

    public IEnumerator PlayCardStatus(PlayExploreCardAnimat status)
    {
        switch (status)
        {
            // Closing turns the card face down and waits 0.3 seconds. It then removes the icon and
            // clears CardStruct, which lets OnClick accept the card again.
            case PlayExploreCardAnimat.PLAY_CLOSE_CARD:
                CardAnimator.Play("Card@TurnFront");
                FocusImg.transform.gameObject.SetActive(false);
                ChosenImg.SetActive(false);
                yield return new WaitForSeconds(0.3f);
                DestroyCardItem();
                CardStruct = null;
                break;
            case PlayExploreCardAnimat.PLAY_OPEN_CARD_WITH_FOCUS:
                // Each opening case builds the icon before playing the turn; with no CardStruct,
                // no icon is built.
                yield return StartCoroutine(CreateCardItem());
                CardAnimator.Play("Card@TurnBack");
                FocusImg.transform.gameObject.SetActive(true);
                ChosenImg.SetActive(false);
                break;
            case PlayExploreCardAnimat.PLAY_SUCCESS:
                yield return StartCoroutine(CreateCardItem());
                // The effect is started without waiting, so the turn plays while the effect's
                // delays run alongside it.
                StartCoroutine(ShowEffect(true));
                CardAnimator.Play("Card@TurnBack");
                break;
            case PlayExploreCardAnimat.PLAY_RESULT:
                yield return StartCoroutine(CreateCardItem());
                CardAnimator.Play("Card@TurnBack");
                FocusImg.transform.gameObject.SetActive(false);
                ChosenImg.SetActive(false);
                break;
        }
        yield break;
    }


    /// <summary>
    /// 放特效
    /// </summary>
    /// <param name="showEffect">true 放特效</param>
    public IEnumerator ShowEffect(bool showEffect)
    {
        if (showEffect)
        {
            // The effect appears 0.5 seconds after the call and plays for 0.8 seconds. Only then,
            // 1.3 seconds in, are the focus and chosen frames turned on.
            yield return new WaitForSeconds(0.5f);
            SuccessEffect.gameObject.SetActive(true);
            SuccessEffect.Play("Effect_card");
            yield return new WaitForSeconds(0.8f);
            SuccessEffect.gameObject.SetActive(false);
            FocusImg.transform.gameObject.SetActive(true);
            ChosenImg.SetActive(true);
        }
        else
        {
            SuccessEffect.gameObject.SetActive(false);
        }
        yield break;
    }

    #region 對外公開的方法

    /// <summary>
    /// Sets the look directly from the stored status, with no flip: Hide for no data or NONE,
    /// Active otherwise. SUCCESS shows the chosen frame, ING shows the focus frame, and SHOW_RRSULT
    /// shows neither.
    /// </summary>
    public void UpdateCardStatus()
    {
        if (CardStruct == null)
        {
            FocusImg.transform.gameObject.SetActive(false);
            ChosenImg.SetActive(false);
            CardAnimator.Play("Card@Hide");
        }
        else
        {
            switch (CardStruct.CardStatus)
            {
                case ExploreCardStatus.NONE:
                    FocusImg.transform.gameObject.SetActive(false);
                    ChosenImg.SetActive(false);
                    CardAnimator.Play("Card@Hide");
                    break;

                case ExploreCardStatus.SUCCESS:
                    CardAnimator.Play("Card@Active");
                    FocusImg.transform.gameObject.SetActive(false);
                    ChosenImg.SetActive(true);
                    StartCoroutine(CreateCardItem());
                    break;

                case ExploreCardStatus.ING:

                    CardAnimator.Play("Card@Active");
                   
                    FocusImg.transform.gameObject.SetActive(true);
                    ChosenImg.SetActive(false);
                    StartCoroutine(CreateCardItem());
           
                    break;

                case ExploreCardStatus.SHOW_RRSULT:
                    CardAnimator.Play("Card@Active");
                    FocusImg.transform.gameObject.SetActive(false);
                    ChosenImg.SetActive(false);
                    StartCoroutine(CreateCardItem());
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Only a card in SHOW_RRSULT status replays its result reveal; every other state is left as it
    /// is.
    /// </summary>
    public void PlayRemandCard()
    {
        if(CardStruct == null)
        {
            return;
        }
        if (CardStruct.CardStatus == ExploreCardStatus.SHOW_RRSULT)
        {
            StartCoroutine(PlayCardStatus(PlayExploreCardAnimat.PLAY_RESULT));
        }
    }

    /// <summary>
    /// Removes any previous icon first, so repeated calls keep a single face under CardContainer.
    /// For any status other than NONE, the ability text is then reset to " - " with no potential.
    /// </summary>
    private IEnumerator CreateCardItem()
    {
        if(CardStruct == null)
        {
            yield break;
        }
        DestroyCardItem();

        ShowCardIcon = CardStruct.CardResourceItem.AddResourceSmallCardObj(CardContainer);
        ShowCardIcon.name = "ResourceItemCard";

        if(CardStruct.CardStatus != ExploreCardStatus.NONE)
        {
            SetCardAbility(PlayerPotential.NONE, " - ");
        }
    }

    /// <summary>
    /// Only player-card resources whose icon carries a SmallCard are updated. An icon from
    /// CreateCardItem must already exist.
    /// </summary>
    public void SetCardAbility(PlayerPotential potential, string ability)
    {
        if(CardStruct == null)
        {
            return;
        }
        if(CardStruct.CardResourceItem.ResourceType != ResourceItemType.PLAYER_CARD)
        {
            return;
        }
        var tempCard = ShowCardIcon.GetComponent<SmallCard>();
        if (tempCard)
        {
            tempCard.UITotalAbility.text = ability;
            tempCard.SetPotential(potential);
        }
    }

    #endregion

    #region Private Method

    private void DestroyCardItem()
    {
       
        if (ShowCardIcon != null)
        {
            UnityEngine.Object.Destroy(ShowCardIcon);
        }
    }

    /// <summary>
    /// Lays cards out six per row from the container origin, stepping 173 units right per column
    /// and 200 units down per row. For example, index 8 gives row 1, column 2 and the position
    /// (346, -200, 0).
    /// </summary>
    private Vector3 GetPositionByIndex()
    {
        int tempRow = Index / 6;
        int tempCol = Index % 6;

        int BASE_DISTANCE_SHOW_WIDIH = 43;
        int BASE_DISTANCE_SHOW_HEIGHT = 14;

        int SHOW_CARD_WIDTH = 130;
        int Show_CATRD_HEIGHT = 186;

        float _posX = (SHOW_CARD_WIDTH + BASE_DISTANCE_SHOW_WIDIH) * tempCol;
        float _posY = (Show_CATRD_HEIGHT + BASE_DISTANCE_SHOW_HEIGHT) * tempRow * -1;

        Vector3 retVec3 = new Vector3(_posX, _posY, 0);
        return retVec3;
    }

    public void SetDatas(ExploreCardStruct datas)
    {
        CardStruct = datas;
    }

    /// <summary>
    /// CardStruct must already be set through SetDatas. The visuals stay unchanged until
    /// UpdateCardStatus or PlayCardStatus runs.
    /// </summary>
    public void AddReplaceResouceCard(IResourceItem item , ExploreCardStatus nStatus)
    {
        CardStruct.AddExtraAbilityData(item);
        CardStruct.SetStatus(nStatus);
    }

    /// <summary>
    /// The animator and frames are left as they are; UpdateCardStatus afterwards shows the hidden
    /// state.
    /// </summary>
    public void ClearDatas()
    {
        CardStruct = null;

        DestroyCardItem();
    }
    #endregion
}

/*
 * Shows the reward panel when a section ends and grants those rewards when the player confirms.
 * Show stores the section and reward array, picks titles and containers, and fills one slot per
 * reward. Confirm then adds the stored rewards. If the section reached its final step, Confirm
 * also opens the next section and its chapter and either advances to it or re-dispatches the
 * current one. Show must run before Confirm, because Confirm reads the fields that Show sets.
 */
using Engine;
using Engine.Resource;
using HeavyDutyInspector;
using UnityEngine;

public class DoorCompleteAwardPanel : BasePage
{
    [Comment("包子獎勵", CommentType.Info)]
    public DoorCompleteAwardItem CommonReward;
    //首通獎勵
    [Comment("首通獎勵 (請照順序拉: 銀球,銀幣, 集賢令, 元寶)", CommentType.Info)]
    public DoorCompleteAwardItem[] FirstRewards;
    //一般完成獎勵
    [Comment("一般完成獎勵 (請照順序拉: 銀球,銀幣, 集賢令, 元寶)", CommentType.Info)]
    public DoorCompleteAwardItem[] UsuallyRewards;
    //Title
    [Comment("通關完成標題", CommentType.Info)]
    public GameObject CompleteTitle;
    [Comment("收集四賢者完成標題", CommentType.Info)]
    public GameObject ForeTitle;

    //首通獎勵容器
    [Comment("首通獎勵容器", CommentType.Info)]
    public GameObject FirstRewardsContainer;
    //一般獎勵容器
    [Comment("一般完成獎勵容器", CommentType.Info)]
    public GameObject UsuallyRewardsContainer;
    //四賢者獎勵容器
    [Comment("四賢者收集獎勵容器", CommentType.Info)]
    public GameObject FourRewardsContainer;

    /// <summary>
    /// Set by Show and read by Confirm to decide whether the section was fully cleared.
    /// </summary>
    private DoorNewData.SectionStruct _sectionData;

    /// <summary>
    /// Kept from Show so that Confirm grants the same items that were displayed.
    /// </summary>
    private IResourceItem[] _rewards;


    /// <summary>
    /// 顯示獎勵, 並請傳入獎勵
    /// </summary>
    /// <param name="sectionData"></param>
    /// <param name="isFirst">false = 一般，true = 首通</param>
    /// <param name="rewards"></param>
    public void Show(DoorNewData.SectionStruct sectionData, bool isFirst, IResourceItem[] rewards)
    {
        _sectionData = sectionData;
        _rewards = rewards;

        // Reaching MAX_STEP_COUNT means a full clear. Any lower step means the panel is showing
        // the four-sage collection reward instead.
        bool isComplete = _sectionData.Step == DoorNewData.MAX_STEP_COUNT;
        if (isComplete) AudioManagerEx.Play(AudioID.Upgrade2);

        CompleteTitle.SetActive(isComplete);
        ForeTitle.SetActive(!isComplete);

        // At most one of the three containers is active. First-clear shows only on a full clear
        // with isFirst, normal shows only on a full clear without it, and the four-sage container
        // shows whenever the section is not complete.
        FirstRewardsContainer.SetActive(isComplete && isFirst);
        UsuallyRewardsContainer.SetActive(isComplete && !isFirst);
        FourRewardsContainer.SetActive(!isComplete);

        // Both arrays are indexed by fixed slot, so the Inspector arrays need at least four
        // entries in the order the attribute text gives. On an incomplete section the chosen array
        // is still filled even though its container is hidden.
        DoorCompleteAwardItem[] SelectRewards = isFirst ? FirstRewards : UsuallyRewards;
        // rewards is enumerated directly, so it must not be null. Two rewards of the same type
        // write to the same slot, and the later one wins.
        foreach (IResourceItem awardItem in rewards)
        {
            switch (awardItem.ResourceType)
            {
                case ResourceItemType.GOLD:
                    SelectRewards[3].SetResourceItem(awardItem);
                    break;
                case ResourceItemType.MONEY:
                    SelectRewards[1].SetResourceItem(awardItem);
                    break;
                case ResourceItemType.PLAYER_CARD:
                    CommonReward.SetResourceItem(awardItem);
                    break;
                case ResourceItemType.JADE4:
                    SelectRewards[0].SetResourceItem(awardItem);
                    break;
                case ResourceItemType.DG_SCORE:
                    SelectRewards[2].SetResourceItem(awardItem);
                    break;
                // Unmapped reward types are only logged. They are still granted later in Confirm,
                // because _rewards holds the whole array.
                default:
                    DebugEx.LogError("未處理的完成獎勵:", awardItem.ToString());
                    break;
            }
        }

        gameObject.SetActive(true);   
    }

    /// <summary>
    /// 確定領獎
    /// </summary>
    public void Confirm()
    {
        // 加上獎勵
        ResourceManager.AddResourceItems(_rewards);

        // 播放音效
        AudioManagerEx.Play(AudioID.GetAndPay);

        //  如果通關則嘗試開新關或開下一個新章節
        if (_sectionData.Step == DoorNewData.MAX_STEP_COUNT)
        {
            // The next section's chapter and the section itself are both marked open before any
            // navigation, so they stay unlocked even when the move is blocked.
            DoorNewData.SectionStruct nextSection = DoorNewData.GetNextSection();

            if (nextSection != null)
            {
                DoorNewData.ChapterStruct nextChapter = DoorNewData.Chapters[nextSection.ChapterIndex];
                nextChapter.IsOpen = true;
                nextSection.IsOpen = true;

                // When the next chapter has LevelLimit set, the player stays put and the current
                // section is re-dispatched instead of moving on.
                if (!DoorNewData.Chapters[nextSection.ChapterIndex].LevelLimit)
                {
                    DoorNewData.GoNextSection();
                }
                else
                {
                    DoorNewData.CurrentSection.Dispatch();
                }
            }
            else
            {
                DoorNewData.CurrentSection.Dispatch();
            }

            // The door-mission guide check runs only on a full clear, whether or not a next
            // section exists.
            GuideMission.checkGuideMisstion(Guide.TutorialStep.MISSION_DOOR, true);
        }

        gameObject.SetActive(false);
    }
}

/*
 * Runs the conversation shown on a door step and decides which buttons and rewards follow it.
 * Conversations exist only at steps 0, 4, 8, 12 and 15. Each call advances _conversationStep and
 * asks the section's conversation row for that line, and a null story ends the conversation. The
 * counter persists while the same section object is passed back in, and resets when a different
 * object arrives or NextAction clears the section. When the conversation ends, the advance button
 * or the pending completion rewards take over. Auto mode plays every line on a timer without
 * touching the buttons.
 */
using System.Collections;
using Common.Settings;
using Common.Settings.Tables;
using Engine.Net;
using Engine.Resource;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

public class DoorDialogueCenter : MonoBehaviour
{
    [Comment("城門進軍控制器", CommentType.Info)]
    public DoorChooseDoor Door;

    [Comment("左對話", CommentType.Info)]
    public DoorDialogue DialogueLeft;

    [Comment("右對話", CommentType.Info)]
    public DoorDialogue DialogueRight;

    [Comment("無人物對話", CommentType.Info)]
    public DoorDialogue DialogueCenter;

    [Comment("進軍按鈕", CommentType.Info)]
    public SpendResourceButton ButtonAction;

    [Comment("對話按鈕", CommentType.Info)]
    public Button ButtonDialogue;

    [Comment("全屏對話按鈕", CommentType.Info)]
    public Button ButtonFullDialogue;

    [Comment("獎勵面板", CommentType.Info)]
    public DoorCompleteAward Award;

    private DoorNewData.SectionStruct _sectionData;

    /// <summary>
    /// A one-based line index into the current conversation. It is incremented before each lookup,
    /// so the first line requested is 1.
    /// </summary>
    private int _conversationStep;

    private DoorDialogue _currentDialogue;

    /// <summary>
    /// Rewards to show once the conversation runs out. Null means there is no award panel for this
    /// step.
    /// </summary>
    private IResourceItem[] _completeItems;

    private bool _isFirstComplete;

    public void Init()
    {
        DialogueRight.Init();
        DialogueLeft.Init();
        DialogueCenter.Init();
        Hide();
    }

    public void Hide()
    {
        DialogueRight.gameObject.SetActive(false);
        DialogueLeft.gameObject.SetActive(false);
        DialogueCenter.gameObject.SetActive(false);
        ButtonAction.gameObject.SetActive(false);
        ButtonDialogue.gameObject.SetActive(false);
        ButtonFullDialogue.gameObject.SetActive(false); 
    }

    /// <summary>
    /// Must stay in step with the identical checks in ShowDialogueInAutoMode and InnerShowDialogue.
    /// </summary>
    public bool HasDialogue(DoorNewData.SectionStruct sectionData)
    {
        int step = sectionData.Step;
        return step == 0 || step == 4 || step == 8 || step == 12 || step == 15;
    }

    /// <summary>
    /// 單純顯示帶有對話的進軍Action
    /// </summary>
    /// <param name="sectionData"></param>
    public void ShowDialogue(DoorNewData.SectionStruct sectionData)
    {
        ShowDialogueWithCompleteAwards(sectionData, null, false);
    }

    /// <summary>
    /// 顯示帶有對話與通關獎勵的進軍Action
    /// </summary>
    /// <param name="sectionData"></param>
    /// <param name="completeItems">通關獎勵</param>
    /// <param name="isFirstComplete">是否首通圖</param>
    public void ShowDialogueWithCompleteAwards(DoorNewData.SectionStruct sectionData, IResourceItem[] completeItems, bool isFirstComplete)
    {
        if (!ReferenceEquals(_sectionData, sectionData))
        {
            _conversationStep = 0;
            _currentDialogue = null;
        }

        ButtonAction.SetCost(sectionData.Settings.Energy, "-{0}");
        _completeItems = completeItems;
        _isFirstComplete = isFirstComplete;
        _sectionData = sectionData;
        InnerShowDialogue();
    }

    /// <summary>
    /// 顯示對話輪播模式
    /// </summary>
    /// <param name="sectionData"></param>
    public IEnumerator ShowDialogueInAutoMode(DoorNewData.SectionStruct sectionData)
    {
        // Resets the line counter only for a different section object. Otherwise playback resumes
        // after the last line shown.
        if (!ReferenceEquals(sectionData, _sectionData))
        {
            _conversationStep = 0;
            _currentDialogue = null;
        }

        _sectionData = sectionData;
        DoorDialogue nextDialogue;
        do
        {
            int _step = _sectionData.Step;

            if (_step == 0 || _step == 4 || _step == 8 || _step == 12 || _step == 15)
            {
                //產生對話
                ConversationTable.Row conversationData = _sectionData.Settings.GetConversationRow(_step);
                _conversationStep++;

                string _story = conversationData.GetStory(_conversationStep);
                if (_story != null)
                {
                    int _placeId = conversationData.GetPlaceId(_conversationStep);
                    nextDialogue = _placeId == 0 ? DialogueLeft : (_placeId == 1 ? DialogueRight : DialogueCenter);

                    int _nameId = conversationData.GetNameId(_conversationStep);
                    nextDialogue.SetDialogue(_nameId, _story);
                }
                else
                {
                    nextDialogue = null;
                }
            }
            else
            {
                nextDialogue = null;
            }

            if (_currentDialogue != nextDialogue && _currentDialogue)
            {
                _currentDialogue.gameObject.SetActive(false);
            }

            if (nextDialogue)
            {
                nextDialogue.gameObject.SetActive(true);
            }

            _currentDialogue = nextDialogue;

            if (nextDialogue != null)
            {
                yield return new WaitForSeconds(DoorChooseDoor.AUTO_DIALOGUE_SPEED);
            }
        } while (nextDialogue != null);

        _conversationStep = 0;
    }

    /// <summary>
    /// 顯示完成獎勵，不會帶對話(內用)
    /// </summary>
    public void ShowCompleteAwards(DoorNewData.SectionStruct sectionData, IResourceItem[] completeItems,
        bool isFirstComplete)
    {
        // The advance button is hidden at the final step, because nothing follows a full clear.
        ButtonAction.gameObject.SetActive(sectionData.Step < DoorNewData.MAX_STEP_COUNT);
        if (completeItems != null)
        {
            Award.Show(sectionData, isFirstComplete, completeItems);
        }
    }

    /// <summary>
    /// 內用
    /// </summary>
    private void InnerShowDialogue()
    {
        // Shows the next line, or ends the conversation, then derives every button's state from
        // whether a line is visible.
        DoorDialogue nextDialogue;
        int _step = _sectionData.Step;


        //產生對話
        if (_step == 0 || _step == 4 || _step == 8 || _step == 12 || _step == 15)
        {
            ConversationTable.Row _conversationData = _sectionData.Settings.GetConversationRow(_step);
            _conversationStep++;

            string _story = _conversationData.GetStory(_conversationStep);
            if (_story != null)
            {
                int _placeId = _conversationData.GetPlaceId(_conversationStep);
                // A place id of 0 uses the left bubble, 1 uses the right, and any other value uses
                // the centre bubble.
                nextDialogue = _placeId == 0 ? DialogueLeft : (_placeId == 1 ? DialogueRight : DialogueCenter); 

                int _nameId = _conversationData.GetNameId(_conversationStep);
                nextDialogue.SetDialogue(_nameId, _story);
            }
            else
            {
                nextDialogue = null;
            }
        }
        else
        {
            nextDialogue = null;
        }

        if (_currentDialogue != nextDialogue && _currentDialogue)
        {
            _currentDialogue.gameObject.SetActive(false);
        }

        if (nextDialogue)
        {
            nextDialogue.gameObject.SetActive(true);
        }

        _currentDialogue = nextDialogue;

        // While a line is visible, the tap-to-continue button is shown. The full-screen version
        // appears only at the final step.
        ButtonDialogue.gameObject.SetActive(nextDialogue != null);
        ButtonFullDialogue.gameObject.SetActive(nextDialogue != null && _step == DoorNewData.MAX_STEP_COUNT);
        // The advance button appears only once the conversation has ended and the section is below
        // its final step.
        ButtonAction.gameObject.SetActive(nextDialogue == null && _step < DoorNewData.MAX_STEP_COUNT);

        // 若此時沒有對話了，則顯示獎勵
        if (nextDialogue == null && _completeItems != null)
        {
            Award.Show(_sectionData, _isFirstComplete, _completeItems);
        }
    }

    /// <summary>
    /// 下一個人除人物，或回到人物選擇
    /// NOTE: 一定有人物
    /// </summary>
    public void NextDialogue()
    {
        InnerShowDialogue();
    }

    /// <summary>
    /// 下一個Action
    /// NOTE: 此Action一定沒有人物
    /// </summary>
    public void NextAction()
    {
        // Clearing the section makes the next Show call restart the conversation, even when it is
        // given the same section again.
        _sectionData = null;
        _conversationStep = 0;

        ButtonAction.gameObject.SetActive(false);
        Door.NextAction();
    }
}

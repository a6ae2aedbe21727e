/*
 * Runs the main screen of a section. When the observed current section changes, it resets the
 * background, progress bar, completion flag and dialogue. An advance sends an RID64 request. From
 * the result it runs the background, resource and event animations together through
 * CoroutineEx.ParallelRoutines and tweens the bar. It then either chains another advance or stops
 * with dialogue and completion awards. While the automatic chain runs, AutoMode disables the Auto
 * button and shows the full-screen mask.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Common.Data;
using HOTween = Holoville.HOTween.HOTween;
using Engine.Net;
using DoorStruct = DoorNewData;
using HeavyDutyInspector;
using Engine.Utility;
using Engine.Resource;
using Engine.Message;

public class DoorChooseDoor : BasePage
{
    #region inspector

    [Comment("背景圖", CommentType.Info)]
    public RawImage Background;

    [Comment("自動進軍鈕", CommentType.Info)]
    public Button AutoButton;

    [Comment("全屏遮罩", CommentType.Info)]
    public GameObject FullMask;

    [Comment("背景動畫控制器", CommentType.Info)]
    public DoorChooseDoorBgAni BackgroundAni;

    [Comment("小人物進度條", CommentType.Info)]
    public DoorActionBar ActionBar;

    [Comment("事件控制器", CommentType.Info)]
    public DoorEvents Events;

    [Comment("對話控制器", CommentType.Info)]
    public DoorDialogueCenter Dialogue;

    [Comment("扣除基本資源的飛行動畫", CommentType.Info)]
    public DoorActionEffect ActionEffect;

    [Comment("完成旗標", CommentType.Info)]
    public GameObject CompleteIcon;

    #endregion

    /// <summary>
    /// These static speed multipliers are also read by DoorActionEffect and DoorChooseDoorBgAni.
    /// With AUTO_SPEED at 1.5, auto-mode animations play at 1.5 times normal speed.
    /// </summary>
    public static float NORMAL_SPEED = 1;
    public static float AUTO_DIALOGUE_SPEED = 1;
    public static float AUTO_SPEED = 1.5f; // 自動進軍速度

    #region field

    /// <summary>
    /// 目前小節資料
    /// </summary>
    private DoorNewData.SectionStruct _sectionData;

    /// <summary>
    /// 是否為自動進軍模式
    /// </summary>
    private bool _autoMode;
    private bool AutoMode
    {
        get { return _autoMode; }
        set
        {
            _autoMode = value;

            if (value)
            {
                AutoButton.interactable = false;
            }
            else
            {
                // Leaving auto mode re-enables the button only while steps remain; at Step 15 out
                // of 15 it stays disabled.
                AutoButton.interactable = _sectionData != null
                    && _sectionData.Step < DoorStruct.MAX_STEP_COUNT;
            }

            // The mask covers the whole screen and blocks input while auto mode is on.
            FullMask.SetActive(value);
        }
    }

    #endregion

    void OnEnable()
    {
        // 當小節資料進入呼叫
        DoorNewData.CurrentSection.AddListener(this, sectionData =>
        {
            // Null values, such as the one CleanData dispatches, are ignored.
            if (sectionData == null)
                return;

            InitSectionData(sectionData);
        });
    }

    void OnDisable()
    {
        DoorNewData.CurrentSection.RemoveAllListeners(this);
    }

    #region API

    /// <summary>
    /// 初始化小節場景
    /// </summary>
    /// <param name="sectionData"></param>
    private void InitSectionData(DoorNewData.SectionStruct sectionData)
    {
        // A finished section restarts at step 0 here so it can be advanced again. HasCompleted
        // stays true, so the completion flag still shows.
        if (sectionData.Step == DoorNewData.MAX_STEP_COUNT)
            sectionData.Step = 0;

        DebugEx.LogWarning("進入城門章節:", sectionData.ChapterIndex + 1, sectionData.SectionIndex + 1);

        BackgroundAni.SetActive(false);

        // The texture is reloaded only on first entry or on a chapter change. CurrentChpater
        // already matches the new section because GoSection sets it before CurrentSection.Value.
        if (_sectionData == null || _sectionData.ChapterIndex != sectionData.ChapterIndex)
        {
            var bgName = DoorNewData.CurrentChpater.Settings.Bg;
            Background.ExSetTextureFromBundle(bgName, 1);
            BackgroundAni.GetComponent<RawImage>().ExSetTextureFromBundle(bgName, 1);
        }

        CompleteIcon.SetActive(sectionData.HasCompleted);

        ActionBar.Init(sectionData.Step);

        Dialogue.Init();

        Dialogue.ShowDialogue(sectionData);

        // The field is stored before AutoMode is set to false, so the setter checks the new
        // section's Step.
        _sectionData = sectionData;

        AutoMode = false;
    }

    /// <summary>
    /// 開始自動進軍，僅適用於自動進軍鈕
    /// </summary>
    public void AutoNextAction()
    {
        StartCoroutine(InnerAutoNextAction());
    }

    /// <summary>
    /// Turns auto mode on first so the mask blocks input. It then plays the section's dialogue at
    /// auto speed if there is any, hides it and starts the first advance; later advances are
    /// chained from InnerNextAction.
    /// </summary>
    private IEnumerator InnerAutoNextAction()
    {
        AutoMode = true;

        if (Dialogue.HasDialogue(_sectionData))
        {
            yield return StartCoroutine(Dialogue.ShowDialogueInAutoMode(_sectionData));
        }

        Dialogue.Hide();

        NextAction();
    }

    /// <summary>
    /// 開始進軍
    /// </summary>
    public void NextAction()
    {
        StartCoroutine(RequestNextStep());
    }

    private IEnumerator RequestNextStep()
    {
        int oldLevel = Datas.UserData.Level;

        // The request sends 1-based chapter and section numbers plus the current step count.
        var req = new RID64Request(_sectionData.ChapterIndex + 1, _sectionData.SectionIndex + 1, _sectionData.Step);

        yield return NetManager.Send(req);

        // With no result, auto mode is dropped so the screen is unmasked and the button is usable
        // again.
        if (req.Result == null)
        {
            DebugEx.LogError("rid64 is NULL");
            AutoMode = false;
            yield break;
        }

        // Every nonzero status is handled as a stamina shortage: auto mode ends, the section
        // dialogue is shown again and the stamina message appears.
        switch (req.Status)
        {
            case 0:
                StartCoroutine(InnerNextAction(req.Result));
                break;
            default:
                AutoMode = false;
                Dialogue.ShowDialogue(_sectionData);
                CommonMessage.NotEnoughStamina();
                break;
        }
    }

    IEnumerator AddBasicResource(IResourceItem[] basic)
    {
        // This runs inside the parallel batch, so the resources are added 0.3 s after the
        // animations start.
        yield return new WaitForSeconds(0.3f);
        ResourceManager.AddResourceItems(basic);
    }

    private IEnumerator InnerNextAction(Json result)
    {
        DebugEx.LogWarning("進軍資料:", result);
        //result = {"stamina":0,"step":1,"trigger":[],"basic":{"gold":"0","attack":"1","xp":"1","commandPoint":"0"}}
        int oldLevel = Datas.UserData.Level;

        yield return null; // NOTE:等待資料庫更新

        // The level read after the one-frame wait is compared with the level read before it; a
        // change from 9 to 10 sets hasLevelUp.
        bool hasLevelUp = Datas.UserData.Level > oldLevel;

        int step;

        {
            // 更動小節現有值
            var stepValue = result["step"].IntValue;
            // The Step setter clamps to 0..15 and marks the section completed at 15.
            _sectionData.Step = stepValue;
            step = stepValue;
        }

        // These coroutines are only collected here; none runs until the list is passed to
        // ParallelRoutines.
        var actions = new List<IEnumerator>();

        // 背景動畫
        actions.Add(BackgroundAni.Show(AutoMode));

        // 事件動畫與獎勵
        if (result.ContainsKey("basic"))
        {
            var basicItems = ResourceManager.GetResoureItemsFromServer(result["basic"]);
            actions.Add(ActionEffect.PlayFlyResources(basicItems, AutoMode));

            // After a level-up the resources are added at once instead of through the delayed
            // coroutine.
            if (hasLevelUp)
            {
                ResourceManager.AddResourceItems(basicItems);
            }
            else
            {
                actions.Add(AddBasicResource(basicItems));
            }
        }

        IResourceItem[] eventItems = null;
        if (result.ContainsKey("event"))
        {
            eventItems = ResourceManager.GetResoureItemsFromServer(result["event"]);
            actions.Add(Events.ShowEvents(eventItems, AutoMode));
        }

        IResourceItem[] completeItems = null;
        bool isFirstComplete = false;
        if (result.ContainsKey("complete"))
        {
            completeItems = ResourceManager.GetResoureItemsFromServer(result["complete"]);
            // "fc" marks a first completion and is passed on to the award display.
            isFirstComplete = result["fc"];
        }

        
        // 動畫並換節值
        ActionBar.Tween(step);

        // 進軍模式
        if (AutoMode)
        {
            // The chain continues only with no level-up, steps left and no completion reward: step
            // 14 with no level-up chains, while step 15 stops.
            bool autoNextAction = !hasLevelUp && step < DoorNewData.MAX_STEP_COUNT && completeItems == null;

            if (autoNextAction)
            {
                // 直接進下個節點
                if (Dialogue.HasDialogue(_sectionData))
                {
                    // When chaining, the dialogue joins the parallel batch and plays alongside the
                    // animations.
                    actions.Add(Dialogue.ShowDialogueInAutoMode(_sectionData));
                }

                yield return StartCoroutine(CoroutineEx.ParallelRoutines(actions.ToArray()));
                NextAction();
            }
            else
            {
                // At the final step with no level-up, the dialogue and then the completion awards
                // are shown. Otherwise, after a level-up or a completion reward, the dialogue is
                // shown together with any awards.
                if (step == DoorNewData.MAX_STEP_COUNT && !hasLevelUp)
                {
                    if (Dialogue.HasDialogue(_sectionData))
                    {
                        // The animations start without being waited on; only the dialogue is
                        // awaited.
                        StartCoroutine(CoroutineEx.ParallelRoutines(actions.ToArray()));
                        yield return StartCoroutine(Dialogue.ShowDialogueInAutoMode(_sectionData));
                    }
                    else
                    {
                        yield return StartCoroutine(CoroutineEx.ParallelRoutines(actions.ToArray()));
                    }

                    Dialogue.ShowCompleteAwards(_sectionData, completeItems, isFirstComplete);
                }
                else
                {
                    if (Dialogue.HasDialogue(_sectionData))
                    {
                        StartCoroutine(CoroutineEx.ParallelRoutines(actions.ToArray()));
                    }
                    else
                    {
                        yield return StartCoroutine(CoroutineEx.ParallelRoutines(actions.ToArray()));
                    }

                    Dialogue.ShowDialogueWithCompleteAwards(_sectionData, completeItems, isFirstComplete);
                }

                // Auto mode ends once the chain stops, which unmasks the screen and re-enables the
                // button if steps remain.
                AutoMode = false;
            }
        }
        else
        {
            // Manual mode chains only under the auto-mode conditions and also when there are no
            // event items and no dialogue.
            bool autoNextAction = !hasLevelUp && step < DoorNewData.MAX_STEP_COUNT && completeItems == null && eventItems == null && !Dialogue.HasDialogue(_sectionData);

            if (autoNextAction)
            {
                // The mask blocks input while the batch plays and is removed before the next
                // advance is requested.
                FullMask.SetActive(true);
                yield return StartCoroutine(CoroutineEx.ParallelRoutines(actions.ToArray()));
                FullMask.SetActive(false);

                NextAction();
            }
            else
            {
                if (Dialogue.HasDialogue(_sectionData))
                {
                    StartCoroutine(CoroutineEx.ParallelRoutines(actions.ToArray()));
                }
                else
                {
                    yield return StartCoroutine(CoroutineEx.ParallelRoutines(actions.ToArray()));
                }
                Dialogue.ShowDialogueWithCompleteAwards(_sectionData, completeItems, isFirstComplete);
            }
        }

        // The completion flag is shown whenever the step reaches the maximum, whichever branch ran
        // above.
        if (step == DoorNewData.MAX_STEP_COUNT)
        {
            CompleteIcon.SetActive(true);
        }
    }

    #endregion

}

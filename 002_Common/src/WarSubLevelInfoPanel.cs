/*
 * Shows the selected sub-level of the current level: a shared info card, either a normal or an
 * activity sub-panel instantiated from a prefab, and a fight button with its cost. It reads
 * CurrentLevel and CurrentSubLevel from the WarController stage, so the controller must set them
 * before this stage is shown. Remaining-time and time-out events from WarData update the activity
 * countdown and disable fighting until EndStage unsubscribes. Button handlers start the
 * controller's coroutines for fighting, team details and closing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Common.Data;
using Engine;
using Engine.Net;
using Engine.Stage;
using UnityEngine;
using UnityEngine.UI;
using Common.Players;
using Common.Settings;
using Common.Settings.Tables;
using HeavyDutyInspector;
using Object = UnityEngine.Object;

/// <summary>
/// Purpose: 據點資訊介面
/// </summary>
public class WarSubLevelInfoPanel : BaseStage
{
    private WarController _warController;

    [Comment("據點共用資訊", CommentType.Info)]
    public CommonSubLevelInfo commonSubLevelInfo;

    [Comment("要實例的一般據點介面", CommentType.Info)]
    public GameObject NormalSubLevelInfo;

    [Comment("攻打據點鈕", CommentType.Info)]
    public SpendResourceButton FightBtn;

    [Comment("要實例的活動據點介面", CommentType.Info)]
    public GameObject ActivitiesSubLevelPanel;

    /// <summary>
    /// At most one of these two panels exists at a time; switching level type destroys the other.
    /// </summary>
    private NormalSubLevelInfo _normalSubLevelPanel;
    private ActivitiesSubLevelInfo _activitiesSubLevelPanel;

    public override void AwakeStage()
    {
        base.AwakeStage();

        _warController = (WarController)StageManager.GetStage(SID.WarController);
        if (_warController == null)
        {
            DebugEx.LogError("WarTeamPanel : WarController is Not Find");
            return;
        }

        // Removed again in EndStage; skipped entirely when the controller is missing.
        Datas.WarData.WarEvent.AddCallback(UpdateWarDataType.REMAIN_TIME, UpdateRemainTime);
        Datas.WarData.WarEvent.AddCallback(UpdateWarDataType.TIME_OUT, OnTimeOut);
    }

    /// <summary>
    /// Content is filled before the panel is raised to the top of the sort order and activated.
    /// </summary>
    public override IEnumerator ShowStage(SID fromSid, object[] param)
    {
        InitialCommonInfoPanel();
        InitialInfoPanel();
        transform.ExSetHighestOrder();
        gameObject.SetActive(true);
        yield break;
    }

    public override void EndStage()
    {
        Datas.WarData.WarEvent.RemoveCallback(UpdateWarDataType.REMAIN_TIME, UpdateRemainTime);
        Datas.WarData.WarEvent.RemoveCallback(UpdateWarDataType.TIME_OUT, OnTimeOut);
    }

    public override IEnumerator HideStage()
    {
        gameObject.SetActive(false);
        yield break;
    }

    /// <summary>
    /// 初始化共用資訊部分
    /// </summary>
    public void InitialCommonInfoPanel()
    {
        WarSubLevelStruct subLevelData = Datas.WarData.GetSubLevelData(_warController.CurrentLevel,
            _warController.CurrentSubLevel);
        commonSubLevelInfo.ResetCard(subLevelData);
    }

    /// <summary>
    /// 初始化資訊面板
    /// </summary>
    public void InitialInfoPanel(object[] param = null)
    {
        WarLevelStruct levelData = Datas.WarData.GetLevelData(_warController.CurrentLevel);
        WarSubLevelStruct subLevelData = Datas.WarData.GetSubLevelData(_warController.CurrentLevel,
            _warController.CurrentSubLevel);

        // Activity levels get the countdown panel; all other levels get the normal panel.
        if (levelData.IsActivities)
        {
            SetActivitiesSubLevelPanel(levelData, subLevelData);

        }
        else
        {
            SetNormalSubLevelPanel(subLevelData);
        }

        // The format "-{0}" prefixes the sub-level's Actions cost with a minus sign. The button is
        // then hidden only when MaxAttackCount is positive and AttackCount has reached it. For
        // example, with a limit of 3, a count of 3 hides it and 2 shows it; a limit of 0 or less
        // never hides it.
        FightBtn.SetCost(subLevelData.Actions, "-{0}");

        //當次數超過上限時將戰鬥按鈕關閉
        FightBtn.gameObject.SetActive(!(subLevelData.MaxAttackCount > 0 && !(subLevelData.AttackCount < subLevelData.MaxAttackCount)));
    }



    /// <summary>
    /// Ignores events when no activity panel exists, and events for levels other than the current
    /// one.
    /// </summary>
    private void UpdateRemainTime(object[] param)
    {
        if (_activitiesSubLevelPanel == null)
        {
            return;
        };
        if (param != null)
        {
            WarLevelStruct level = Datas.WarData.GetLevelData(_warController.CurrentLevel);
            if (level != null && (int)param[0] == level.ID)
            {
                _activitiesSubLevelPanel.UpdateRemainTime(level.Time);
            }
        }
    }

    /// <summary>
    /// When the current level times out, the fight button stays visible but stops accepting clicks.
    /// </summary>
    private void OnTimeOut(object[] param)
    {
        if (param != null)
        {
            WarLevelStruct level = Datas.WarData.GetLevelData(_warController.CurrentLevel);
            if (level != null && (int)param[0] == level.ID)
            {
                FightBtn.interactable = false;
            }
        }
    }

    /// <summary>
    /// Destroys any activity panel, then creates the normal panel from its prefab only on first use
    /// and reuses it afterwards. Object.Destroy removes the object at the end of the frame, so the
    /// reference is cleared at once to avoid touching it again.
    /// </summary>
    public void SetNormalSubLevelPanel(WarSubLevelStruct subLevelData)
    {
        if (_activitiesSubLevelPanel != null)
        {
            Object.Destroy(_activitiesSubLevelPanel.gameObject);
            _activitiesSubLevelPanel = null;
        }

        if (_normalSubLevelPanel == null)
        {
            GameObject obj = gameObject.ExAddChild(NormalSubLevelInfo);
            _normalSubLevelPanel = obj.transform.ExBindComponent<NormalSubLevelInfo>(string.Empty);
        }

        _normalSubLevelPanel.ResetCard(subLevelData);
    }

    /// <summary>
    /// Mirror of SetNormalSubLevelPanel. It also seeds the countdown from the level's remaining
    /// time, so the countdown is filled before the first REMAIN_TIME event arrives.
    /// </summary>
    public void SetActivitiesSubLevelPanel(WarLevelStruct levelData, WarSubLevelStruct subLevelData)
    {
        if (_normalSubLevelPanel != null)
        {
            Object.Destroy(_normalSubLevelPanel.gameObject);
            _normalSubLevelPanel = null;
        }

        if (_activitiesSubLevelPanel == null)
        {
            GameObject obj = gameObject.ExAddChild(ActivitiesSubLevelPanel);
            _activitiesSubLevelPanel = obj.transform.ExBindComponent<ActivitiesSubLevelInfo>(string.Empty);
        }

        _activitiesSubLevelPanel.ResetCard(subLevelData);
        _activitiesSubLevelPanel.UpdateRemainTime(levelData.Time);
    }

    /// <summary>
    /// 顯示據點隊伍詳細資訊
    /// </summary>
    public void OnShowDetailTeam()
    {
        CoroutineEx.StartCoroutine(_warController.OnEnterSubLevelTeamInfo());
    }

    /// <summary>
    /// 進入據點
    /// </summary>
    public void OnFight()
    {
        // An open jump-tips panel is removed before entering the sub-level.
        if (JumpTipsPanel.IsShow)
        {
            CoroutineEx.StartCoroutine(JumpTipsPanel.RemovePanel());
        }
        CoroutineEx.StartCoroutine(_warController.OnEnterSubLevel());
    }

    public void OnGoToTeamEditor()
    {
        CoroutineEx.StartCoroutine(TeamEditorController.Show());
    }

    /// <summary>
    /// 關閉介面
    /// </summary>
    public void OnClose()
    {
        CoroutineEx.StartCoroutine(_warController.OnCloseSubLevelInfoPanel());
    }
}

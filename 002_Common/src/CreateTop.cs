/*
 * Drives the header bar shared by the creation steps. ShowStage reads the target step's SID from
 * param[0] and shows the matching title sprite and description string for it. OnBack runs the
 * controller's BackTo coroutine when one is set and otherwise shows a logout message. The sound
 * and music toggles write their state to AudioManagerEx once AwakeStage has finished setting them
 * up.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using Common.Settings;
using Engine;
using Engine.Utility;
using Engine.Datas;
using Engine.Stage;

public class CreateTop : BaseStage
{
    [HeavyDutyInspector.Comment("主題(0:選擇角色 1:選擇武將 2:選擇副官 3:選擇隊徽)", HeavyDutyInspector.CommentType.Info)]
    public Image UITitle = null;    //主題
    public Sprite[] TitleSource = null;

    [HeavyDutyInspector.Comment("說明", HeavyDutyInspector.CommentType.Info)]
    public Text UIDescription = null;   //說明

    private CreateController _createController = null;
    /// <summary>
    /// Stays false while AwakeStage copies the audio state into the toggles, so any handler calls
    /// triggered by that copy return without writing anything back.
    /// </summary>
    private bool toggleFlag;

    public override void AwakeStage()
    {

        base.AwakeStage();
        _createController = Engine.Stage.StageManager.GetStage(SID.CreateController) as CreateController;
		
		if  (_createController == null)
        {
            DebugEx.LogError("CreateTop : CreateController is Not Find");
            return;
        }

        transform.ExBindComponent<Toggle>("Button_Music").isOn = AudioManagerEx.IsOpenMusic;
        transform.ExBindComponent<Toggle>("Button_Sound").isOn = AudioManagerEx.IsOpenSound;
        toggleFlag = true;

	}

    public override IEnumerator ShowStage(SID fromSid, object[] param)
    {
        // Requires param to hold at least one element, cast through int to SID; an SID that
        // matches no case leaves the title and description unchanged.
        SID sid = (SID)(int)param[0];

        switch (sid)
        {
            // TitleSource 0 to 3 and strings 200 to 203 follow the step order: role, captain,
            // adjutant and team logo.
            case SID.CreateSelectRole:  //主題(0:選擇角色 1:選擇武將 2:選擇副官 3:選擇隊徽)
                UITitle.sprite = TitleSource[0];
                UIDescription.text = SBSettings.String[200].Msg;
                break;

            case SID.CreateSelectCaptain:
                UITitle.sprite = TitleSource[1];
                UIDescription.text = SBSettings.String[201].Msg;
                break;

            case SID.CreateSelectAdjutant:
                UITitle.sprite = TitleSource[2];
                UIDescription.text = SBSettings.String[202].Msg;
                break;

            case SID.CreateSelectTeamlogo:
                UITitle.sprite = TitleSource[3];
                UIDescription.text = SBSettings.String[203].Msg;
                break;
        }
        yield break;
    }

    public void OnBack()
    {
        // BackTo is optional; when it is null, the back button offers a logout through message
        // 16088.
        if (_createController.BackTo != null)
        {
            CoroutineEx.StartCoroutine(_createController.BackTo());
        }
        else
        {
            CommonMessage.LogoutMsg(SBSettings.String[16088].Msg);
        }
    }

    public void OnSound(ToggleEx component)
    {
        if (!toggleFlag)
            return;

        if (component.isOn)
        {
            AudioManagerEx.IsOpenSound = true;
        }
        else
        {
            AudioManagerEx.IsOpenSound = false;
        }
    }

    public void OnMusic(ToggleEx component)
    {
        if (!toggleFlag)
            return;

        if (component.isOn)
        {
            AudioManagerEx.IsOpenMusic = true;
        }
        else
        {
            AudioManagerEx.IsOpenMusic = false;
        }
    }
}

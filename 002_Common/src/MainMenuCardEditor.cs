/*
 * Acts as the card-editing sub-page of the main menu. When woken it looks up the main menu stage,
 * moves itself to the origin and hides, and it is shown or hidden only by toggling its game
 * object. Its button handlers start the main menu's routines for team edit, enhance, grant,
 * evolution and fired. The top bar's back and home buttons both return through
 * MainMenuController.Show.
 */
using Engine.Stage;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MainMenuCardEditor : TopBar
{
    private MainMenuController _mainMenuController;

    public MainMenuCardEditor() :
        base()
    {
    }

    public override void AwakeStage()
    {
        base.AwakeStage();
        _mainMenuController = (MainMenuController)StageManager.GetStage(SID.MainMenuController);
        if (_mainMenuController == null)
        {
            DebugEx.LogError("MainMenuCardEditor : TeamEditorController is Not Find");
            return;
        }
        transform.localPosition = Vector3.zero;
        gameObject.SetActive(false);
    }

    public override IEnumerator ShowStage(SID fromSid, object[] param)
    {
        gameObject.SetActive(true);
        yield break;
    }

    public override void EndStage()
    {
    }

    public override IEnumerator HideStage()
    {
        gameObject.SetActive(false);
        yield break;
    }

    public void OnTeamEditor()
    {
        CoroutineEx.StartCoroutine(_mainMenuController.GoTeamEditor());
    }

    public void OnEnhance()
    {
        CoroutineEx.StartCoroutine(_mainMenuController.GoEnhance());
    }

    public void OnGrant()
    {
        CoroutineEx.StartCoroutine(_mainMenuController.GoGrant());
    }

    public void OnEvolution()
    {
        CoroutineEx.StartCoroutine(_mainMenuController.GoEvolution());
    }

    public void OnFired()
    {
        CoroutineEx.StartCoroutine(_mainMenuController.GoFired());
    }

    public override void OnSendTopBarBackMessage()
    {
        CoroutineEx.StartCoroutine(MainMenuController.Show());
    }

    public override void OnSendTopBarHomeMessage()
    {        
        CoroutineEx.StartCoroutine(MainMenuController.Show());
    }

    /// <summary>
    /// Goes through ShowTheme with this stage's SID as the target, so MainMenuController.ShowStage
    /// opens this page via GoCardEditor, either in the current scene or after a scene load.
    /// </summary>
    public static IEnumerator Show()
    {
        return MainMenuController.ShowTheme(SID.MainMenuCardEditor);
    }
}

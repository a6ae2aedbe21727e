/*
 * Hosts the door stage and switches between three child pages (chapter choice, section choice,
 * door advance), showing exactly one of them at a time. GoPage records the current page together
 * with the page that Back should return to. Both values are static, so RestoreStage can reopen the
 * last page while a fresh ShowStage always starts at the chapter list. Back from the chapter page
 * leaves for the main menu. BackHome and PrePage reset the static page state before leaving, so
 * the next visit starts clean.
 */
using System.Collections;
using static Common.Data.Datas;
using Engine.Stage;
using HeavyDutyInspector;
using UnityEngine;
using Engine;

public class DoorController : BaseStage
{
    /// <summary>
    /// None means there is no in-stage page to go back to, so Back leaves the stage.
    /// </summary>
    private enum Page
    {
        None,
        Chapter,
        Section,
        Door,
    }

    [Comment("城門TopBar位置(動態產生)", CommentType.Info)]
    public GameObject DoorTopBarPoint;
    
    [Comment("大章選擇頁", CommentType.Info)]
    public DoorChooseChapter ChooseChpaterPage;
    
    [Comment("小節選擇頁", CommentType.Info)]
    public DoorChooseSection ChooseSectionPage;
    
    [Comment("城門進軍頁", CommentType.Info)]
    public DoorChooseDoor ChooseDoorPage;

    private BaseStage _doorTopBar;

    /// <summary>
    /// Static so the values outlive a hide and restore of this stage.
    /// </summary>
    private static Page _backPage;
    private static Page _currentPage = Page.Chapter;

    public override void AwakeStage()
    {
        // The top bar is created from its prefab under DoorTopBarPoint and registered with
        // StageManager under its own SID, so other code can look it up.
        GameObject prefab = Resources.Load<GameObject>(StageManager.GetCompletePath(SID.DoorTopBar));
        _doorTopBar = DoorTopBarPoint.ExAddChild(prefab).GetComponent<BaseStage>();
        StageManager.BindStage(SID.DoorTopBar, _doorTopBar);

        transform.localPosition = Vector3.zero;

        // The stage starts hidden until ShowStage or RestoreStage activates it.
        gameObject.SetActive(false);
    }

    public override IEnumerator ShowStage(SID fromSid, params object[] param)
    {
        //教學
        if (!UserData.hasTutorialStep(Guide.TutorialStep.DOOR_EXPLAIN)) {
            GuideController.goTeachUI(Guide.TutorialStep.DOOR_EXPLAIN, SID.DoorController);
        }

        // A fresh entry always opens the chapter list, whatever page was active before.
        GoPage(Page.Chapter);

        gameObject.SetActive(true);

        MainControl.LogScreen(SID.DoorController.ToString());

        yield break;
    }

    public override IEnumerator HideStage()
    {
        gameObject.SetActive(false);
        yield break;
    }

    public override IEnumerator RestoreStage(SID fromSid, params object[] param)
    {
        // Restores the page saved in the static _currentPage. After a BackHome or PrePage reset
        // this is Chapter.
        GoPage(_currentPage);

        gameObject.SetActive(true);

        yield break;
    }

    /// <summary>
    /// The back target is a fixed hierarchy: Door goes back to Section, Section to Chapter, and
    /// Chapter or None to None.
    /// </summary>
    private void GoPage(Page page)
    {
        switch (page)
        {
            case Page.None:
            case Page.Chapter:
                _backPage = Page.None;
                break;
            case Page.Section:
                _backPage = Page.Chapter;
                break;
            case Page.Door:
                _backPage = Page.Section;
                break;
        }

        _currentPage = page;

        ChooseChpaterPage.SetActive(page == Page.Chapter);
        ChooseSectionPage.SetActive(page == Page.Section);
        ChooseDoorPage.SetActive(page == Page.Door);
    }

    #region Controller
    public void GoChooseChapter()
    {
        GoPage(Page.Chapter);
    }

    public void GoChooseSection()
    {
        GoPage(Page.Section);
    }

    public void GoChooseDoor()
    {
        GoPage(Page.Door);
    }

    public void Back()
    {
        // None means the stage is already on the chapter list, so Back leaves for the main menu
        // through PrePage.
        switch (_backPage)
        {
            case Page.None:
                PrePage();
                break;
            case Page.Chapter:
            case Page.Section:
            case Page.Door:
                GoPage(_backPage);
                break;
        }
    }

    public void BackHome()
    {
        // Resetting first means a later RestoreStage opens the chapter list rather than the page
        // being left.
        pageStatus();

        //回到首頁需要清除資料
        CoroutineEx.StartSerialRoutines(
            MainMenuController.ClearLastScene(),
            MainMenuController.Show()
        );
    }

    public void PrePage()
    {
        pageStatus();

        //回到上一頁
        CoroutineEx.StartSerialRoutines(
            MainMenuController.Show()
        );
    }

    /// <summary>
    /// Returns the static navigation state to its starting values: Chapter current, nothing to go
    /// back to.
    /// </summary>
    private void pageStatus() {
        _backPage = Page.None;
        _currentPage = Page.Chapter;
    }

    public static IEnumerator Show()
    {
        return MainMenuController.ShowTheme(SID.DoorController);
    }
    #endregion
}

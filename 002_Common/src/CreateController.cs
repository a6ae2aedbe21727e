/*
 * Drives the team-creation wizard, and AwakeStage binds the role, captain, adjutant, team-logo and
 * top-bar stages before opening the role page. Each OnEnter coroutine hides the other three pages,
 * shows its own page and passes its stage id to the top bar. It also stores in BackTo the
 * coroutine for the previous page, which is null on the first page. CheckNickName gates entry to
 * the captain page, and GetRandomName fills PlayerNickName from the server. CreatTeam sends the
 * selections gathered in the properties.
 */
using UnityEngine;
using System.Collections;
using Engine;
using Engine.Utility;
using Engine.Stage;
using Engine.Datas;
using Engine.Net;
using Engine.Message;
using Engine.Settings;
using Common.Settings;

/// <summary>
/// 按照選角色->選投手->選助手->選隊徽，流程來一一執行
/// </summary>
public class CreateController : BaseStage
{
    #region -Property-

    public int SelectSexIndex { get; set; }
    public string PlayerNickName { get; set; }


    /// <summary>
    /// 主管投手ID 1~8
    /// </summary>
    public int SelectCaptainId { get; set; }
    /// <summary>
    /// 副官ID 1~4
    /// </summary>
    public int SelectAdjutantId { get; set; }
    /// <summary>
    /// 隊徽ID 1~21
    /// </summary>
    public int SelectTeamLogoId { get; set; }

    /// <summary>
    /// 回到上一頁的委派
    /// </summary>
    public Back BackTo { get; set; }
    #endregion

    #region -Function-
    public override void AwakeStage()
    {
        // All five stages are bound here, before the coroutine below shows or hides any of them.
        StageManager.BindStage(SID.CreateSelectRole);
        StageManager.BindStage(SID.CreateSelectCaptain);
        StageManager.BindStage(SID.CreateSelectAdjutant);
        StageManager.BindStage(SID.CreateSelectTeamlogo);
        StageManager.BindStage(SID.CreateTop);

        CoroutineEx.StartCoroutine(OnEnterSelectRole());
    }

    public override System.Collections.IEnumerator ShowStage(
         SID fromSid, object[] param)
    {
        // Plays the creation music and starts hiding the loading page without waiting for it to
        // finish.
        AudioManagerEx.Play(AudioID.Create);

        CoroutineEx.StartCoroutine(MainControl.Instance.HideLoadPage());
        MainControl.LogScreen(SID.CreateController.ToString());

        yield break;
    }

    public override void EndStage()
    {
    }

    public override System.Collections.IEnumerator HideStage()
    {
        yield break;
    }

    /// <summary>
    /// 選角色頁
    /// </summary>
    /// <returns></returns>
    public IEnumerator OnEnterSelectRole()
    {
        // A null BackTo marks the first page, which has no earlier page.
        BackTo = null;
        // The hide and show calls run in parallel, and the coroutine ends when all of them have
        // finished. The top bar gets the current page's SID as its only parameter.
        yield return CoroutineEx.StartParallelRoutines(
            StageManager.HideStage(SID.CreateSelectCaptain),
            StageManager.HideStage(SID.CreateSelectAdjutant),
            StageManager.HideStage(SID.CreateSelectTeamlogo),
            StageManager.ShowStage(SID.CreateSelectRole),
            StageManager.ShowStage(SID.CreateTop, new object[] { SID.CreateSelectRole }));
    }

    /// <summary>
    /// 選投手頁面
    /// </summary>
    /// <returns></returns>
    public IEnumerator OnEnterSelectCaptain()
    {
        // Back from the captain page returns to the role page, and the two pages below chain back
        // one step the same way.
        BackTo = OnEnterSelectRole;
        yield return CoroutineEx.StartParallelRoutines(
            StageManager.HideStage(SID.CreateSelectRole),
            StageManager.HideStage(SID.CreateSelectAdjutant),
            StageManager.HideStage(SID.CreateSelectTeamlogo),
            StageManager.ShowStage(SID.CreateSelectCaptain),
            StageManager.ShowStage(SID.CreateTop, new object[] { SID.CreateSelectCaptain }));
    }

    /// <summary>
    /// 選副官頁面
    /// </summary>
    /// <returns></returns>
    public IEnumerator OnEnterSelectAdjutant()
    {
        BackTo = OnEnterSelectCaptain;
        yield return CoroutineEx.StartParallelRoutines(
            StageManager.HideStage(SID.CreateSelectRole),
            StageManager.HideStage(SID.CreateSelectCaptain),
            StageManager.HideStage(SID.CreateSelectTeamlogo),
            StageManager.ShowStage(SID.CreateSelectAdjutant),
            StageManager.ShowStage(SID.CreateTop, new object[] { SID.CreateSelectAdjutant }));
    }

    /// <summary>
    /// 選隊徽頁面
    /// </summary>
    /// <returns></returns>
    public IEnumerator OnEnterSelectTeamlogo()
    {
        BackTo = OnEnterSelectAdjutant;
        yield return CoroutineEx.StartParallelRoutines(
            StageManager.HideStage(SID.CreateSelectRole),
            StageManager.HideStage(SID.CreateSelectCaptain),
            StageManager.HideStage(SID.CreateSelectAdjutant),
            StageManager.ShowStage(SID.CreateSelectTeamlogo),
            StageManager.ShowStage(SID.CreateTop, new object[] { SID.CreateSelectTeamlogo }));
    }

    /// <summary>
    /// 建立一個隊伍
    /// </summary>
    public IEnumerator CreatTeam()
    {
        DebugEx.Log("SendRID150 : 創隊");

        // Sends sex, captain, nickname, adjutant and logo in that order, taken from whatever the
        // pages left in the properties.
        RID150Request req = new RID150Request(
                                    SelectSexIndex,
                                    SelectCaptainId,
                                    PlayerNickName,
                                    SelectAdjutantId,
                                    SelectTeamLogoId);

        yield return NetManager.Send(req);
        // A null Result ends the coroutine after logging, and no message is shown to the user.
        if (req.Result == null)
        {
            DebugEx.LogError("rid150 is NULL");
            yield break;
        }

        DebugEx.Log("收到rid150回傳資料: status:", req.Status, "data:", req.Result.ToString());
        // On status 0 the game data load is awaited first. The loading page and the switch to the
        // main menu are then started in sequence without being awaited, and the AppsFlyer event is
        // sent right after.
        if (req.Status == 0)
        {
            yield return CoroutineEx.StartCoroutine(MainControl.Instance.LoadGameDatas());

            CoroutineEx.StartSerialRoutines(
                MainControl.Instance.ShowLoadPage(),
                StageManager.ChangeScene(SID.MainMenuController, isRecord: true));
            AppsFlyer.trackEvent("CreatTeam", "true");
        }
        else
        {
            string error = string.Empty;
            // Statuses 11 to 18 map to fixed texts. Any other non-zero status leaves error empty,
            // and ShowNetErrorMsg receives an empty string.
            switch (req.Status)
            {
                case 11:
                    error = "並非新手";
                    break;
                case 12:
                    error = "創隊或頭像有誤";
                    break;
                case 13:
                    error = "隊名不合法";
                    break;
                case 14:
                    error = "副官有誤";
                    break;
                case 15:
                    error = "州郡有誤";
                    break;
                case 16:
                    error = "logo有誤";
                    break;
                case 17:
                    error = "已有相同名稱";
                    break;
                case 18:
                    error = "性別錯誤";
                    break;
            }
            MainControl.ShowNetErrorMsg(error);
        }
    }

    /// <summary>
    /// 檢測名字是否合法
    /// </summary>
    public IEnumerator CheckNickName()
    {
        DebugEx.Log("SendRID151 : 檢查暱稱");

        RID151Request req = new RID151Request(PlayerNickName);
        yield return NetManager.Send(req);
        if (req.Result == null)
        {
            DebugEx.LogError("rid151 is NULL");
            yield break;
        }

        DebugEx.Log("收到rid151回傳資料: status:", req.Status, "data:", req.Result.ToString());
        if (req.Status == 0)
        {
            // Only status 0 advances to the captain page, and that coroutine is started without
            // being awaited.
            CoroutineEx.StartCoroutine(OnEnterSelectCaptain());
        }
        else
        {
            string error = string.Empty;
            // Statuses 11 to 14 cover a duplicate name, an empty name, illegal characters and a
            // name over eight characters. Other statuses give an empty message.
            switch (req.Status)
            {
                case 11:
                    error = "已有相同名稱";
                    break;
                case 12:
                    error = "隊名為空";
                    break;
                case 13:
                    error = "含有不合法字元";
                    break;
                case 14:
                    error = "名字不可以超過八個字";
                    break;
            }
            // Unlike CreatTeam, rejections show a MessageYes box, and the player stays on the
            // current page.
            MessageManager.AddMessage(MID.MessageYes, error);
        }
    }
    /// <summary>
    /// 取得隨機球隊名稱
    /// </summary>
    public IEnumerator GetRandomName()
    {
        DebugEx.Log("SendRID153 : 取得取得隨機名稱");

        RID153Request req = new RID153Request();
        yield return NetManager.Send(req);
        if (req.Result == null)
        {
            DebugEx.LogError("rid153 is NULL");
            yield break;
        }

        DebugEx.Log("收到rid153回傳資料: status:", req.Status, "data:", req.Result.ToString());
        if (req.Status == 0)
        {
            // On status 0 the server's name field replaces PlayerNickName. No input field is
            // updated here.
            PlayerNickName = req.Result["name"].StringValue;
        }
        else
        {
            // Any non-zero status shows a generic error and leaves PlayerNickName unchanged.
            MainControl.ShowNetErrorMsg("Error");
        }
    }
    #endregion

    /// <summary>
    /// Signature shared by the OnEnter coroutines, so any of them can be stored in BackTo.
    /// </summary>
    public delegate IEnumerator Back();
}

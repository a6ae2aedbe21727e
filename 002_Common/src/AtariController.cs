/*
 * Runs the Atari stage. ShowStage opens and registers its top bar, which HideStage destroys, then
 * refreshes the status. The fight buttons send request 373, adjust the local try count and play
 * the hit animation. After each fight or reward claim, CheckIfDataExpire reloads the status with
 * request 372 once it has expired, and opens the reward window itself when the server reports
 * rewards waiting. The static instance lets the top bar open the help window.
 */
using Common.Data;
using Engine;
using Engine.Message;
using Engine.Net;
using Engine.Stage;
using System.Collections;
using UnityEngine;

public class AtariController : BaseStage
{
    [HeavyDutyInspector.Comment("UI", HeavyDutyInspector.CommentType.Info)]
    public AtariUI UI;

    [HeavyDutyInspector.Comment("UI遮照", HeavyDutyInspector.CommentType.Info)]
    public GameObject UIMask;

    [HeavyDutyInspector.Comment("TopBar", HeavyDutyInspector.CommentType.Info)]
    public PrefabAndContainer TopBar;

    [HeavyDutyInspector.Comment("說明視窗", HeavyDutyInspector.CommentType.Info)]
    public PrefabAndContainer ExplainMsg;

    [HeavyDutyInspector.Comment("領獎視窗", HeavyDutyInspector.CommentType.Info)]
    public PrefabAndContainer TreasureMsg;

    private static AtariController _instance;

    public static IEnumerator Show()
    {
        // 場景中沒有此Stage時加入此Stage
        return StageManager.AddStage(SID.AtariController);
    }

    /// <summary>
    /// Does nothing when no Atari stage exists, such as before Awake or after OnDestroy.
    /// </summary>
    public static void OpenExplainMsg()
    {
        if (_instance == null)
        {
            return;
        }

        _instance.ExplainMsg.Open();
    }

    private void Awake()
    {
        _instance = this;
    }

    private void OnDestroy()
    {
        _instance = null;
    }

    public override IEnumerator ShowStage(SID fromSid, object[] param)
    {
        //開啟寶鄉 TopBar 及綁定Component
        var top = TopBar.Open();
        // Binding the top bar under AtariTopBar is what lets HideStage destroy it by id.
        StageManager.BindStage(SID.AtariTopBar, top.GetComponent<BaseStage>());

        StartCoroutine(CheckIfDataExpire());
        RefreshUI(true);

        MainControl.LogScreen(SID.AtariController.ToString());

        yield break;
    }

    public override IEnumerator HideStage()
    {
        //銷毀寶鄉 TopBar
        StageManager.DestoryStage(SID.AtariTopBar);

        yield break;
    }

    public void Fight()
    {
        StartCoroutine(StartFight(AtariFightType.Normal));
    }

    public void TripleFight()
    {
        StartCoroutine(StartFight(AtariFightType.Triple));
    }

    private IEnumerator StartFight(AtariFightType type)
    {
        // The mask and disabled buttons stop a second fight or claim while the request is in
        // flight.
        UIMask.SetActive(true);
        UI.BtnFight.interactable = false;
        UI.BtnTripleFight.interactable = false;
        UI.BtnGet.interactable = false;

        var req = new RID373Request(type);
        yield return NetManager.Send(req);

        switch (req.Status)
        {
            case StatusCode.解析完成:
                switch (type)
                {
                    case AtariFightType.Normal:
                        // Remaining tries are lowered locally, by 1 or by 3 for a triple fight, so
                        // the counter updates before the hit animation without a status reload.
                        Datas.AtariData.StatusData.Times--;
                        break;

                    case AtariFightType.Triple:
                        Datas.AtariData.StatusData.Times -= 3;
                        break;
                }
                UI.TxTimes.text = Datas.AtariData.StatusData.Times.ToString();

                yield return StartCoroutine(UI.PlayHit(req.Result));
                break;

            case (int)AtariCode.KEY_NOT_ENOUGH:
                MessageManager.YesMessage("次數不足");
                break;

            case (int)AtariCode.DATA_NOT_EXIST:
                MessageManager.YesMessage("資料錯誤");
                break;

            case (int)AtariCode.CMD_FAILED:
                MessageManager.YesMessage("操作不合法");
                break;
        }

        // Runs after every status, including the error codes, so the mask comes down either way.
        RefreshUI(true);
        UIMask.SetActive(false);
        StartCoroutine(CheckIfDataExpire());
    }

    public void GetRewards()
    {
        StartCoroutine(InnerGetRewards());
    }

    private IEnumerator InnerGetRewards()
    {
        // Waits for the reward window's open call to finish, then refreshes without the sound and
        // rechecks the status.
        yield return TreasureMsg.YieldOpen();
        RefreshUI(false);
        StartCoroutine(CheckIfDataExpire());
    }

    private IEnumerator CheckIfDataExpire()
    {
        // Returns without a request while the cached status is still valid.
        if (Datas.AtariData.StatusData.IsExpire)
        {
            var req = new RID372Request();
            yield return NetManager.Send(req);

            switch (req.Status)
            {
                case StatusCode.解析完成:
                    Datas.AtariData.StatusData = req.Result;
                    RefreshUI(true);

                    // The IsOpening check stops a second reward window from opening while one is
                    // already up.
                    if (Datas.AtariData.StatusData.Status == AtariStatus.GettingRewards && !TreasureMsg.IsOpening)
                    {
                        GetRewards();
                    }
                    break;

                case (int)AtariCode.KEY_NOT_ENOUGH:
                    MessageManager.YesMessage("資料錯誤");
                    break;
            }
        }
    }

    private void RefreshUI(bool playAtariSound)
    {
        UI.RefreshUI(playAtariSound);
    }
}

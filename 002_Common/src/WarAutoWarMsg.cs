/*
 * Runs the automatic sweep of the current war level. ShowStage checks its preconditions in order:
 * every soul of the parent level collected, at least one uncleared non-special sub-level, and
 * enough food for the first of them. Depending on the result it shows a message, the food store or
 * the confirm panel. OnStart, bound to the confirm panel, runs AutoFight, which sends one battle
 * request per open sub-level at a raised time scale, gathers rewards and stops at the first error.
 * OnClose removes this stage and, if a level-complete reward came back, opens the reward stage
 * with it.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Engine;
using Engine.Net;
using Engine.Message;
using Engine.Utility;

using Common.Settings;
using static Common.Data.Datas;


/// <summary>
/// 戰場掃蕩訊息
/// </summary>
public class WarAutoWarMsg : BaseStage
{
	private const bool DEF_CHECK_CONDICTION = true;
	/// <summary>
	/// Time scale used during the sweep. Unity's scaled waits and animations run 1.5 times faster
	/// until AutoFight restores 1.0.
	/// </summary>
	private const float DEF_AUTO_SPEED = 1.5f;

	[HeavyDutyInspector.Comment("自動掃蕩中", HeavyDutyInspector.CommentType.Info)]
	public GameObject AutomaticMsg;

	[HeavyDutyInspector.Comment("確認面板", HeavyDutyInspector.CommentType.Info)]
	public GameObject ConfirmMsg;

    [HeavyDutyInspector.Comment("掃蕩結束抬頭圖片", HeavyDutyInspector.CommentType.Info)]
	public Sprite FinishTitle;

	private WarController _warController;
	/// <summary>
	/// Level-complete reward from the last winning result that carried one. OnStart clears it, and
	/// OnClose hands it to WarClearLevelRewardMsg.
	/// </summary>
	private IResourceItem[] _completeRewards;

	public override IEnumerator ShowStage(SID fromSid, params object[] param)
    {
		_warController = Engine.Stage.StageManager.GetStage(SID.WarController) as WarController;
		AutomaticMsg.SetActive(false);
		ConfirmMsg.SetActive(false);


		int csubIndex = _warController.CurrentLevel;
		WarLevelStruct curLevel = WarData.GetLevelData(csubIndex);

		WarLevelStruct nationLevel = WarData.GetLevelData(curLevel.ParentLevelId);
		// A sweep needs every soul of the parent level. For example, 7 of 9 collected shows the
		// message with the level name and both counts, and closes the stage on OK.
		if (nationLevel.SoulNum < nationLevel.AllSoulNum)
		{
			MessageData msgdata = new MessageData(MID.MessageYes, SBSettings.String[51011].Msg.ExCombineString(nationLevel.Name, nationLevel.SoulNum, nationLevel.AllSoulNum));
			msgdata.AddCallback(MessageEventType.ENTER, yes =>
			{
				OnClose();
			});
			MessageManager.AddMessage(msgdata);
			return base.ShowStage(fromSid, param);
		}

		bool isBattle = false;
		bool isFoodEnough = false;

		// Sub-levels are numbered from 1 to SubLevelCount. Only the first uncleared, non-special
		// one is checked for food, and then the loop stops.
		for (int i = 1, imax = curLevel.SubLevelCount; i <= imax; ++i)
        {
			WarSubLevelStruct subLevel = curLevel.GetData(i);
			if (subLevel.IsSpecial || subLevel.IsClear)
				continue;

			isBattle = true;
			isFoodEnough = UserData.Food >= subLevel.Actions;
			break;
		}

        if (!isBattle)
        {
			MessageData msgdata = new MessageData(MID.MessageYes, SBSettings.String[51012].Msg);
			msgdata.AddCallback(MessageEventType.ENTER, yes =>
			{
				OnClose();
			});
			MessageManager.AddMessage(msgdata);
			return base.ShowStage(fromSid, param);
		}

		if (!isFoodEnough)
		{
			// When food is short, this opens the food store and closes this stage through
			// ActionRoutine instead of showing the confirm panel.
			CoroutineEx.StartCoroutine(SimpleMarket.ShowByStoreType(StoreType.RESTORE_FOOD));
			CoroutineEx.StartCoroutine(new ActionRoutine(OnClose,1));
			return base.ShowStage(fromSid, param);
		}

		ConfirmMsg.SetActive(true);
        return base.ShowStage(fromSid, param);
	}

	public override IEnumerator HideStage()
    {
		Engine.Stage.StageManager.DestoryStage(SID.WarAutoWarMsg);
		return base.HideStage();
	}

	public void OnClose()
    {
		CoroutineEx.StartCoroutine(Engine.Stage.StageManager.RemoveStage(SID.WarAutoWarMsg));
		if (_completeRewards != null)
			CoroutineEx.StartCoroutine(Engine.Stage.StageManager.AddStage(SID.WarClearLevelRewardMsg, _completeRewards));
	}

	public void OnStart()
    {
        _completeRewards = null;
		AutomaticMsg.SetActive(true);
		ConfirmMsg.SetActive(false);

        // Uses the MonoBehaviour's own StartCoroutine, so the sweep stops if this stage's object
        // is destroyed or disabled.
        StartCoroutine(AutoFight());
	}

    private IEnumerator AutoFight()
    {
        WarMap warMap = Engine.Stage.StageManager.GetStage(SID.WarMap) as WarMap;
        warMap.HideAttackFlag();
        Time.timeScale = DEF_AUTO_SPEED;

        string errorMsg = string.Empty;
        string errorPattern = SBSettings.String[51016].Msg;

        int openSpCount = 0;

        List<IResourceItem> rewards = new List<IResourceItem>();
        int currentLevel = _warController.CurrentLevel;

        NetMaskData maskData = new NetMaskData(NetMaskType.NONE, null);

        WarLevelStruct levelData = WarData.GetLevelData(currentLevel);
        int subIndex = 1;
        int subCount = levelData.SubLevelCount;
        // Unlike the checks in ShowStage, this loop also skips sub-levels that are not open. Each
        // remaining one is scrolled into view and fought in order.
        for (; subIndex <= subCount; ++subIndex)
        {
            WarSubLevelStruct subData = levelData.GetData(subIndex);
            if (!subData.IsOpen || subData.IsSpecial || subData.IsClear)
                continue;

            yield return warMap.ScrollToWarContentPosition(subIndex);
            warMap.ShowAttackFlag();

            RID192Request req = new RID192Request(currentLevel, subIndex);
            // Waits for the server reply before reading Status. A successful result is stored in
            // WarData and read back as ResultData.
            yield return NetManager.Send(req, maskData);

            errorMsg = string.Empty;
            switch (req.Status)
            {
                case 0:
                    WarData.SetResultData(currentLevel, subIndex, req.Result);
                    var result = WarData.ResultData;

                    if (result.IsWin)
                    {
                        if (result.CardsReward != null)
                            rewards.AddRange(result.CardsReward);
                        if (result.Complete != null)
                            _completeRewards = result.Complete;
                        if (result.MsnReward != null)
                            rewards.AddRange(result.MsnReward);

                        BuildingObj buildingObj = warMap.GetBuildingPoint(result.UpdateData.SubLevelIndex).GetComponentInChildren<BuildingObj>();
                        // The building animation is not awaited, so the following steps run while
                        // it plays.
                        StartCoroutine(buildingObj.UpdateBuilding(result.UpdateData));

                        // SP street clear
                        if (result.IsOpenSpPart)
                        {
                            // Each newly opened SP part is counted for the closing summary and
                            // added to the map with the flag false.
                            ++openSpCount;
                            warMap.AddBuilding(result.UpdateData.OpenSpPartLevel, false);
                        }

                        if (result.MsnReward.Length > 0)
                            yield return CoroutineEx.StartCoroutine(JumpTipsPanel.Show(result.MsnReward));

                        // check next level
                        int nextSubIndex = result.UpdateData.OpenNextSubLevel;
                        // A value of -1 means no sub-level was opened. Otherwise the next building
                        // plays Open, if both the point and the component exist.
                        if (nextSubIndex != -1)
                        {
                            GameObject nextSubLevel = warMap.GetBuildingPoint(nextSubIndex);
                            if (nextSubLevel != null)
                            {
                                buildingObj = nextSubLevel.GetComponentInChildren<BuildingObj>();
                                if (buildingObj != null)
                                    buildingObj.Open();
                            }
                        }
                        warMap.HideAttackFlag();
                    }
                    else
                    {
                        // A lost battle sets an error message, which ends the sweep after the
                        // switch.
                        errorMsg = errorPattern.ExCombineString(SBSettings.String[51030].Msg);
                        break;
                    }

                    break;

                // Statuses 11 to 14 each map to their own error text. Any other nonzero status
                // leaves errorMsg empty, and the sweep moves on to the next sub-level.
                case 11:
                    errorMsg = errorPattern.ExCombineString(SBSettings.String[51032].Msg);
                    break;

                case 12:
                    errorMsg = errorPattern.ExCombineString(SBSettings.String[51031].Msg);
                    break;

                case 13:
                    errorMsg = errorPattern.ExCombineString(SBSettings.String[51033].Msg);
                    break;

                case 14:
                    errorMsg = errorPattern.ExCombineString(SBSettings.String[51034].Msg);
                    break;
            }

            if (!string.IsNullOrEmpty(errorMsg))
                break;
        }

        // Restores normal time before the summary panel appears.
        Time.timeScale = 1.0f;

        WarData.ClearResultData();
        AutomaticMsg.SetActive(false);

        // The summary text is the error, or a default line when the sweep ended normally. One more
        // line is added: the count of opened SP parts if there are any, otherwise a rewards line
        // or a no-rewards line.
        if (string.IsNullOrEmpty(errorMsg))
            errorMsg = SBSettings.String[51015].Msg;

        if (openSpCount > 0)
            errorMsg += string.Format("\n{0}", SBSettings.String[51018].Msg.ExCombineString(openSpCount));
        else if (rewards.Count > 0)
            errorMsg += string.Format("\n{0}", SBSettings.String[51017].Msg);
		else
			errorMsg += string.Format("\n{0}", SBSettings.String[51019].Msg);

        yield return StartCoroutine(FinishAndGetRewardPanel.Show(FinishTitle, errorMsg, rewards));


        // Closing after the panel is dismissed also opens the level-complete reward stage when one
        // was collected.
        OnClose();
    }
}

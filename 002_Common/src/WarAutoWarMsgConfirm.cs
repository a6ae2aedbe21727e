/*
 * Fills the sweep confirm panel when it is enabled. It adds up, in order, the food cost of the
 * uncleared, non-special sub-levels the player can afford, then shows that cost and the range of
 * sub-level numbers.
 */
using UnityEngine;

using Engine;
using Engine.Net;
using Engine.Utility;

using Common.Settings;


/// <summary>
/// 戰場掃蕩訊息 -- 確認後畫面
/// </summary>
public class WarAutoWarMsgConfirm : BaseStage
{
	[HeavyDutyInspector.Comment("抬頭", HeavyDutyInspector.CommentType.Info)]
	public UnityEngine.UI.Text TxTitle;


	[HeavyDutyInspector.Comment("消耗軍糧", HeavyDutyInspector.CommentType.Info)]
	public UnityEngine.UI.Text TxCost;

	[HeavyDutyInspector.Comment("掃蕩據點", HeavyDutyInspector.CommentType.Info)]
	public UnityEngine.UI.Text TxSubIndexs;

    WarController warController;

    void OnEnable(){
        warController = Engine.Stage.StageManager.GetStage(SID.WarController) as WarController;
        TxTitle.text = SBSettings.String[51010].Msg;

        int csubIndex = warController.CurrentLevel;
        WarLevelStruct curLevel = Common.Data.Datas.WarData.GetLevelData(csubIndex);

        int cost = 0;
        int index0 = 0;
        int index1 = 0;

        for (int i = 1, imax = curLevel.SubLevelCount; i <= imax; ++i)
        {
            WarSubLevelStruct subLevel = curLevel.GetData(i);
            if (subLevel.IsSpecial || subLevel.IsClear)
                continue;
            // Stops at the first sub-level that would overspend. For example, food 10 with costs
            // 4, 4, 4 on sub-levels 2 to 4 gives cost 8 and "2~3"; if nothing is affordable, the
            // panel shows 0 and "0~0".
            if (cost+subLevel.Actions > Common.Data.Datas.UserData.Food)
                break;
            cost += subLevel.Actions;

            if (index0 == 0)
                index0 = i;

            index1 = i;
        }

        TxCost.text = cost.ToString();

        TxSubIndexs.text = string.Format("{0}~{1}" , index0, index1);
    }



}

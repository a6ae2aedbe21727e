/*
 * Shows an event stronghold's attack counter as "done/max". The value comes from the stronghold
 * data on init, goes forward for a battle update and goes back to the pre-battle count on restore.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine.UI;
using UnityEngine;
using Common.Settings;
using static Common.Data.Datas;
using Common.Players;
using Common.Players.Enums;
using Engine.Utility;

public class BuildingActivitiesInfo : BuildingBaseInfo {

    [HeavyDutyInspector.Comment("討伐次數", HeavyDutyInspector.CommentType.Info)]
    public Text UICount;

    protected override void InitialCardInfo() {
        SetTextContent(UICount, string.Format("{0}/{1}", _info.AttackCount, _info.MaxAttackCount));
    }

    public override IEnumerator UpdateInfo(WarMapUpdateStruct data) {
        AddCount(data.OriginalAttackCount, data.AddAttackCount);
        yield break;
    }

    public void AddCount(int originalAttackCount, int addAttackCount) {
        // Shows the count as it will be after the battle, e.g. original 2 plus 1 with a max of 5
        // gives "3/5". The stored AttackCount is not changed here.
        SetTextContent(UICount, string.Format("{0}/{1}", originalAttackCount + addAttackCount, _info.MaxAttackCount));
    }

    public override void Restore(WarMapUpdateStruct data) {
        SetTextContent(UICount, string.Format("{0}/{1}", data.OriginalAttackCount, _info.MaxAttackCount));
    }
}

using System.Collections.Generic;
using System.Collections;
using Common.Char.Renderer;
using Common.Struct;
using UnityEngine.UI;
using UnityEngine;
using GameStruct;
using Common.Player;
using Common.Resource;
using Common.Results;
using Common.Scene;
using Common.Settings;
using Common.Query;
using Common.Scene.Command;
using Common.Route;
using Common.Motions;
using Common.Data.Datas;
using Common.Players;
using Common.Card.Obj.Small.Loader;
using Common.Utility.Extension;
using Common.Soul;
using Common.Scene.Manager;
using Common.Players.Enums;
using Common.Player.Collect;
using Engine.Utility;

/// <summary>
/// Attack-count panel for activity strongholds, drawn as "done/max".
/// </summary>
public class BuildingActivitiesInfo : BuildingBaseInfo {

    [HeavyDutyInspector.Comment("討伐次數", HeavyDutyInspector.CommentType.Info)]
    public Text UICount;

    protected override void InitialCardInfo() {
        SetTextContent(UICount, string.Format("{0}/{1}", _info.AttackCount, _info.MaxAttackCount));
    }

    /// <summary>
    /// Finishes in one step; nothing is animated.
    /// </summary>
    public override IEnumerator UpdateInfo(WarMapUpdateStruct data) {
        AddCount(data.OriginalAttackCount, data.AddAttackCount);
        yield break;
    }

    /// <summary>
    /// Example: original 2 plus added 1 with max 5 shows "3/5"; the stored count itself is not
    /// changed.
    /// </summary>
    public void AddCount(int originalAttackCount, int addAttackCount) {
        SetTextContent(UICount, string.Format("{0}/{1}", originalAttackCount + addAttackCount, _info.MaxAttackCount));
    }

    /// <summary>
    /// Puts back the count from before the battle, undoing AddCount.
    /// </summary>
    public override void Restore(WarMapUpdateStruct data) {
        SetTextContent(UICount, string.Format("{0}/{1}", data.OriginalAttackCount, _info.MaxAttackCount));
    }
}

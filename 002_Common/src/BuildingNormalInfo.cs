/*
 * Shows a normal stronghold's soul slots as images, each slot picking a sprite by its value (0
 * none, 1 obtained). An update lights newly won slots and a restore reapplies the pre-battle
 * values.
 */
using System.Collections;
using UnityEngine.UI;
using UnityEngine;
using Common.Settings;
using static Common.Data.Datas;
using Common.Players;
using Common.Players.Enums;
using Engine.Utility;

public class BuildingNormalInfo : BuildingBaseInfo {

    [HeavyDutyInspector.Comment("球魂 (0無 1有)", HeavyDutyInspector.CommentType.Info)]
    public Image[] UISoul;

    public Sprite[] SoulSource;
    #region Call Back

    protected override void InitialCardInfo() {
        // The slot images and the soul data must be the same length; on a mismatch it logs an
        // error and leaves every image unchanged.
        if (UISoul.Length != _info.SoulInfo.Count) {
            DebugEx.LogError("球魂數量和資料對不起來");
            return; 
        }

        for (int i = 0; i < _info.SoulInfo.Count; i++) {
            SetImageSprite(UISoul[i], SoulSource[_info.SoulInfo[i].IntValue]);
        }
    }

    public override IEnumerator UpdateInfo(WarMapUpdateStruct data) {
        return AddSoulBall(data.ObtainSoulData);
    }

    public IEnumerator AddSoulBall(Json obtainSoulData) {
        for (int i = 0; i < obtainSoulData.Count; i++) {
            // Only slots marked 1 are set, so slots already lit stay lit, e.g. [0,1,0] lights just
            // the second slot.
            if (obtainSoulData[i] == 1)
                SetImageSprite(UISoul[i], SoulSource[1]);
        }
        yield break;
    }

    public override void Restore(WarMapUpdateStruct data) {
        for (int i = 0; i < data.OriginalSoulData.Count; i++) {
            SetImageSprite(UISoul[i], SoulSource[data.OriginalSoulData[i].IntValue]);
        }
    }

    #endregion
}

/*
 * Parses one battle result from server Json: progress, payment and reward items, plus capture,
 * capture cost, completion reward and special-part data only on a win. Rewards are split into
 * mission and card groups, and a WarMapUpdateStruct is built last from the same progress and
 * special part. The other properties read progress fields or look up the live level and stronghold
 * data.
 */
using System;
using System.Collections.Generic;
using Common.Players;
using static Common.Data.Datas;
using Engine.Utility;
using System.Linq;

public class WarResultStruct {

    public WarResultStruct(int levelId, int subLevelIndex, int nextSubLevelIndex, bool isActivities, Json data) {
        LevelId = levelId;
        SubLevelIndex = subLevelIndex;
        // Progress must be set first, because IsWin reads it below.
        Progress = data["progress"];
        Pay = Engine.Resource.ResourceManager.AddResourceItemsFromServer(data["pay"]);
        Res = Engine.Resource.ResourceManager.AddResourceItemsFromServer(data["res"]);
        SortOutReward();
        if (IsWin) {
            if (data.ContainsKey("capture")) { Capture = data["capture"]; }
            if (data.ContainsKey("capture_cost")) { CaptureCost = data["capture_cost"]; }
            if (data.ContainsKey("complete")) { Complete = Engine.Resource.ResourceManager.AddResourceItemsFromServer(data["complete"]); }
            if (data.ContainsKey("sp_part")) { SpPart = data["sp_part"]; }
        }
        // Built after SpPart is set so that a win can pass the special part on; on a loss SpPart
        // stays null and the update gets -1.
        UpdateData = new WarMapUpdateStruct(levelId, subLevelIndex, Progress, SpPart);
    }

    public int LevelId { get; private set; }

    public int SubLevelIndex { get; private set; }

    public WarMapUpdateStruct UpdateData { get; private set; }

    public Json Progress { get; private set; }

    public Json Capture { get; private set; }

    public Json CaptureCost { get; private set; }

    public IResourceItem[] Pay { get; private set; }

    public IResourceItem[] Res { get; private set; }

    public IResourceItem[] Complete { get; private set; }

    public Json SpPart { get; private set; }

    public IResourceItem[] MsnReward { get; private set; }

    public IResourceItem[] CardsReward { get; private set; }

    public void SortOutReward() {
        var msn = new List<IResourceItem>();
        var cards = new List<IResourceItem>();
        for (int i = 0; i < Res.Length; i++) {
            // From stronghold index 15 on, JADE2 items go to mission rewards and all others to
            // card rewards; below that every item is a mission reward. For example, index 15 with
            // a JADE2 item and one other item gives one of each.
            if (SubLevelIndex > 14) {
                if (Res[i].ResourceType == ResourceItemType.JADE2) {
                    msn.Add(Res[i]);
                } else {
                    cards.Add(Res[i]);
                }
            } else {
                msn.Add(Res[i]);
            }
        }
        MsnReward = msn.ToArray();
        CardsReward = cards.ToArray();
        DebugEx.Log("==MsnReward:", MsnReward.Length, "  CardsReward:", CardsReward.Length);
    }

    #region Field OutPut

    public bool IsWin {
        get {
            // Progress layout: index 0 is the win flag (1 = win) and index 1 is the soul array.
            return Progress[0].IntValue == 1;
        }
    }

    public bool IsGetSoul {
        get {
            for (int i = 0; i < Progress[1].Count; i++) {
                if (Progress[1][i] == 1) {
                    return true;
                }
            }
            return false;
        }
    }

    public int GetSoulCount {
        get {
            int count = 0;
            for (int i = 0; i < Progress[1].Count; i++) {
                // For example, [1,0,1] gives 2.
                if (Progress[1][i] == 1){
                    count ++;
                }
            }
            return count;
        }
    }

    public Json GetSoulData {
        get {
            return Progress[1];
        }
    }

    public bool IsCapture {
        get {
            // Capture and Complete are set only on a win, so a loss reports false here.
            if (Capture == null)
                return false;
            return Capture.Count > 0;
        }
    }

    public bool IsCompleteReward {
        get {
            if (Complete == null)
                return false;
            return Complete.Length > 0;
        }
    }

    public bool IsOpenSpPart {
        get {
            return SpPart != null;
        }
    }

    public WarLevelStruct LevelStruct {
        get {
            return WarData.GetLevelData(LevelId);
        }
    }

    public WarSubLevelStruct SubLevelStruct {
        get {
            return WarData.GetSubLevelData(LevelId, SubLevelIndex);
        }
    }

    public int AttackCount {
        // Reads live stronghold data, so after a local update it shows the new count rather than
        // the snapshot.
        get { return SubLevelStruct.AttackCount; }
    }

    public int MaxAttackCount {
        get { return SubLevelStruct.MaxAttackCount; }
    }
    #endregion
}

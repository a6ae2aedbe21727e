/*
 * Captures the level and stronghold state at construction time, together with a battle's progress.
 * The original attack count and a copied soul array let panels restore the pre-battle look. The
 * obtained souls, the next stronghold to open and the special part drive the update.
 */
using static Common.Data.Datas;
using Engine.Utility;

public class WarMapUpdateStruct {

    public  WarMapUpdateStruct(int levelId, int subLevelIndex, Json progress, Json spPart) {
        WarLevelStruct levelData = WarData.GetLevelData(levelId);
        WarSubLevelStruct subLevelData = WarData.GetSubLevelData(levelId, subLevelIndex);

        SubLevelIndex = subLevelIndex;
        IsActivities = levelData.IsActivities;
        OpenNextSubLevel = levelData.CheckNextSubLevel(subLevelIndex);
        OriginalAttackCount = subLevelData.AttackCount;
        // Round-tripping through text gives an independent copy, so in-place changes to SoulInfo
        // do not alter this snapshot.
        OriginalSoulData = Json.Parse(subLevelData.SoulInfo.ToString());
        ObtainSoulData = progress[1];
        // The first key of the special-part object is taken as its part index; -1 when absent.
        OpenSpPartLevel = spPart == null ? -1 : System.Convert.ToInt32(spPart.Keys[0]);
    }

    #region Field Out

    public int SubLevelIndex { get; private set; }

    public int OpenNextSubLevel { get; private set; }

    public int OpenSpPartLevel {get; private set; }

    public int OriginalAttackCount { get; private set; }

    public bool IsActivities { get; private set; }

    public int AddAttackCount {
        get { return 1;  }
    }

    public Json OriginalSoulData { get; private set; }

    public Json ObtainSoulData { get; private set; }

    public bool IsFirstClear {
        get {
            // An event stronghold is a first clear when it had no earlier attacks; a normal one is
            // a first clear when the first obtained soul slot is 1.
            if (IsActivities) {
                if (OriginalAttackCount == 0)
                    return true;
            } else {
                if (ObtainSoulData[0].IntValue == 1)
                    return true;
            }
            return false;
        }
    }

    #endregion
}

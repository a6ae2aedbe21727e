/*
 * State of one stronghold: open and cleared flags, soul slots and attack count, loaded from a
 * progress array [clear, souls, {"c": count}]. Static values such as type, max attacks and team
 * are read from the stage part settings by ID. Update applies a battle result in place and
 * dispatches SUB_LEVEL_INFO.
 */
using Common.Settings;
using static Common.Data.Datas;
using Engine.Utility;

public class WarSubLevelStruct {

    private static readonly int DEF_SP_START_PARTINDEX = 16;

    private bool _isClear;

    private Json _soulInfo;

    public WarSubLevelStruct(int partIndex, int id, Json data, bool isOpen, bool isActivities) {
        PartIndex = partIndex;
        ID = id;
        IsOpen = isOpen;
        IsActivities = isActivities;
        Initial(data);
    }

    #region Field Out

    public int ID { get; private set; }

    public int PartIndex { get; private set; }
    #endregion 
    #region Sub Level Status

    public bool IsClear {
        get { return _isClear; }
        set { _isClear = value; }
    }

    public Json SoulInfo {
        get { return _soulInfo; }
        set { _soulInfo = value; }
    }

    public int AttackCount { get; private set; }

    public bool IsOpen {
        get; set;
    }

    public bool IsActivities { get; private set; }
    #endregion

    public bool IsSpecial {
        // Part indexes 16 and up are special strongholds.
        get { return PartIndex >= DEF_SP_START_PARTINDEX;  }
    }
    public int Type {
        get { return SBSettings.StagePart[ID].Type; }
    }

    public int MaxAttackCount {
        get { return SBSettings.StagePart[ID].Count; }
    }

    public int Actions {
        get { return SBSettings.StagePart[ID].Actions; }
    }

    public int FightBall {
        get { return SBSettings.StagePart[ID].FightBall; }
    }

    public bool IsCanCapture {
        // A card id of -1 in the settings means capture is not possible.
        get { return SBSettings.StagePart[ID].Card != -1; }
    }

    public int NameId {
        get { return SBSettings.StagePart[ID].NameId; }
    }

    public int TeamId {
        get { return SBSettings.StagePart[ID].TeamId; }
    }

    public string Content {
        get { return SBSettings.StagePart[ID].Content; }
    }

    /// <summary>
    /// 進度資料
    /// </summary>
    public void Initial(Json data) {
        IsClear = data[0].IntValue == 0 ? false : true;
        SoulInfo = data[1];

        // The attack-count object is optional; without it the count is set to 0.
        if (data.ContainsKey(2)) {
            AttackCount = (int)data[2]["c"];
        } else {
            AttackCount = 0;
        }

    }

    public int GetSoulNum {
        get { 
            int num = 0;
            foreach(Json d in SoulInfo)
            {
                if(d.IntValue == 1)
                {
                    num ++;
                }
            }
            return num;
        }
    }
    /// <summary>
    /// 更新個別進度
    /// </summary>
    public void Update(Json data) {
        IsClear = data[0].IntValue == 0 ? false : true;
        if (IsClear) {
            for (int i = 0; i < data[1].Count; i++) {
                // Souls are only added, never removed, and the array is changed in place, so
                // snapshots must copy it. For example, held [1,0,0] with result [0,0,1] becomes
                // [1,0,1].
                if ((int)data[1][i] == 1)
                    SoulInfo[i] = (Json)1;
            }

            // The count goes up only when the result marks the stronghold cleared.
            AttackCount++;

            WarData.WarEvent.DispatchCallback(UpdateWarDataType.SUB_LEVEL_INFO, this);
        }

    }
}

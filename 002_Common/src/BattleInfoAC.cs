/*
 * Fills the pre-battle info panels for the current hitter, the next hitter and the pitcher from
 * PlayerBattleDB data, and plays their wave-in animations. Awake clears every panel. SetHitter and
 * SetPitcher then write the name, a position label, four stat values and a total. The next-hitter
 * panel gets only a name and a total.
 */
using System;
using System.Collections;
using Battle.Datas;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

//eg.prefabs/meeting/hitting/all_predata_new.prefab

public class BattleInfoAC : BattleACBehaviour
{
    enum Trigger
    {
        go_all,
        go_pitcher
    }

    /// <summary>
    /// Text fields of one panel plus its four stat widgets.
    /// </summary>
    [System.Serializable]
    public class InfoData
    {
        [Comment("球員名稱",CommentType.Info)]
        public Text TxName;
        [Comment("總合力",CommentType.Info)]
        public Text TxTotal;
        [Comment("位置",CommentType.Info)]
        public Text TxPos;
        [Comment("技力敏精",CommentType.Info)]
        public BattleSkillValueAC[] Skills;

        public void Reset()
        {
            TxName.text = string.Empty;
            TxTotal.text = string.Empty;
            TxPos.text = string.Empty;
            //每個 Skill 做 reset
            Skills.ForEach(s=>s.SetValue(0));
        }
    }

    [Comment("下一棒野手資訊", CommentType.Info)]
    public InfoData NextHitter;

    [Comment("野手資訊", CommentType.Info)]
    public InfoData Hitter;

    [Comment("投手資訊", CommentType.Info)]
    public InfoData Pitcher;


    /// <summary>
    /// Indexed by the pitcher slot passed to SetPitcher; a slot outside 0 to 5 throws.
    /// </summary>
    private static readonly string[] PITCHER_POS = { "先發", "中繼", "中繼", "中繼", "救援", "救援" };

    private void Awake()
    {
        NextHitter.Reset();
        Hitter.Reset();
        Pitcher.Reset();
    }

    public void SetPitcher(PlayerBattleDB pitcher, int pos)
    {
        SetPlayer(Pitcher, pitcher, PITCHER_POS[pos]);
    }

    public void SetHitter(PlayerBattleDB hitter, int pos, PlayerBattleDB nextHitter = null)
    {
        // pos + 1 is passed in, so slot 0 is labelled 1.
        SetPlayer(Hitter, hitter, "{1}棒".ExCombineString(pos + 1));

        if (nextHitter != null)
        {
            SetPlayer(NextHitter, nextHitter);
        }
    }

    private void SetPlayer(InfoData info, PlayerBattleDB player, string posmsg = null)
    {
        info.TxName.text = "{1}★{2}".ExCombineString(player.Star, player.Name);
        // Reference check: the next-hitter panel skips the position label and the stats.
        if (info != NextHitter)
        {
            info.TxPos.text = posmsg;
            // Needs at least four Skills and four stat values.
            for (int i = 0; i < 4; i++)
            {
                info.Skills[i].SetValue((int) player.Status.TotalValue.Values[i]);
            }
        }
        // The total adds TotalAbility to the status total, so 300 and 25 show 325.
        info.TxTotal.text = (player.TotalAbility + player.Status.TotalValue.Total).ToString();
    }

    public IEnumerator WaveAllInfo()
    {
        return GetTriggerRoutine(Trigger.go_all);
    }

    public IEnumerator WavePitcherInfo()
    {
        return GetTriggerRoutine(Trigger.go_pitcher);
    }

    public override void ResetAnimator()
    {
        ResetAnimatorAndTriggers("idle", Enum.GetNames(typeof(Trigger)));
    }
}

/*
 * Fills the Away and Home panels from two TeamInfo objects: Init copies each team's name, start
 * values and start skill names into its InfoData slots, and Show and Hide only toggle the object.
 * GetSkillNames is called twice per team, with a selector that picks either the buff list or the
 * debuff list.
 */
using System;
using System.Collections.Generic;
using Battle.Datas;
using Common.Settings;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start skills' overview: for each team its name, what the start skills add to its four
/// values [技,力,敏,精] (TeamInfo.StartValue), and the names of the start skills that raise and that
/// lower its players, each once.
/// </summary>
public class BattleSkillInfoController : MonoBehaviour
{
    [Serializable]
    public class InfoData
    {
        [Comment("隊名", CommentType.Info)]
        public Text TxName;
        [Comment("技力敏精", CommentType.Info)]
        public BattleSkillValueAC[] Values;
        [Comment("增益技能", CommentType.Info)]
        public Text TxBuffs;
        [Comment("減益技能", CommentType.Info)]
        public Text TxDebuffs;
    }

    [Comment("客場隊資訊", CommentType.Info)]
    public InfoData Away;

    [Comment("主場隊資訊", CommentType.Info)]
    public InfoData Home;

    public void Init(TeamInfo away, TeamInfo home)
    {
        SetTeam(Away, away);
        SetTeam(Home, home);
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    private void SetTeam(InfoData info, TeamInfo team)
    {
        info.TxName.text = team.TeamName;
        // Values must hold at least four items, or indexing throws.
        for (int i = 0; i < 4; i++)
        {
            info.Values[i].SetValue((int)team.StartValue.Values[i]);
        }
        info.TxBuffs.text = GetSkillNames(team, p => p.Status.StartBuff);
        info.TxDebuffs.text = GetSkillNames(team, p => p.Status.StartDebuff);
    }

    private static string GetSkillNames(TeamInfo team, Func<PlayerBattleDB, List<PlayerStatusData.SkillData>> skills)
    {
        var names = new List<string>();
        // Pitchers are read before hitters, so the names keep the order they are first met in that
        // combined list.
        var players = new List<PlayerBattleDB>(team.Pitchers);
        players.AddRange(team.Hitters);
        foreach (var player in players)
        {
            foreach (var skill in skills(player))
            {
                var name = SBSettings.StringSkill[skill.Id].Name;
                // Names are compared, not ids, so two skills with the same name show once; a team
                // with no such skills gets an empty string.
                if (!names.Contains(name))
                {
                    names.Add(name);
                }
            }
        }
        return string.Join("、", names.ToArray());
    }
}

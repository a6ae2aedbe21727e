/*
 * Shows one group of an elite tournament entry: a title, the entrant heads and, once results
 * exist, the placing heads with a champion effect. SetData fills entrant heads by position and,
 * when results are given, marks each placing on the matching entrant head. Clear resets every head
 * and the title, and it is the only method here that hides the champion effect.
 */
using System;
using static Common.Data.Datas;
using Common.Players.Enums;
using Common.Settings;
using Engine.Message;
using Engine.Net;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

public class EliteEntryTeamGroup : MonoBehaviour
{
    [Comment("標題", CommentType.Info)]
    public Text TxTitle;
    [Comment("四強頭像：金銀銅銅", CommentType.Info)]
    public EliteHead[] ResultHeads;
    [Comment("參賽16人頭像", CommentType.Info)]
    public EliteEntryGroupHead[] JoinHeads;
    [Comment("冠軍特效", CommentType.Info)]
    public GameObject ChampionEffects;
    [Comment("一般底框", CommentType.Info)]
    public Sprite NormalFrame;
    [Comment("玩家底框", CommentType.Info)]
    public Sprite MeFrame;
    [Comment("四強標記: 金銀銅銅", CommentType.Info)]
    public Sprite[] FlagResult;

    public void Clear()
    {
        TxTitle.text = string.Empty;
        ResultHeads.ForEach(h => h.Clear());
        JoinHeads.ForEach(h => h.Clear());
        ChampionEffects.SetActive(false);
    }

    /// <summary>
    /// teamDatas needs at least as many entries as JoinHeads, and the user's own team gets MeFrame.
    /// Placing flags and the champion effect set by an earlier call stay until Clear runs.
    /// </summary>
    public void SetData(string title, SeasonTeamStruct[] teamDatas, SeasonTeamStruct[] resultDatas)
    {
        TxTitle.text = title;

        for (int i = 0, imax = JoinHeads.Length; i < imax; i++)
        {
            SeasonTeamStruct team = teamDatas[i];
            JoinHeads[i].SetData(team, PlayerImageSize.MID, team.Id == UserData.Id ? MeFrame : NormalFrame);
        }

        if (resultDatas != null)
        {
            for (int i = 0, imax = ResultHeads.Length; i < imax; i++)
            {
                SeasonTeamStruct team = resultDatas[i];
                ResultHeads[i].SetData(team, i == 0 ? PlayerImageSize.LARGE : PlayerImageSize.MID);
                // team.Index must be that team's position in JoinHeads, so the placing flag lands
                // on the right entrant.
                JoinHeads[team.Index].SetResultFlag(FlagResult[i]);
            }

            ChampionEffects.SetActive(true);
        }
    } 
}

/*
 * Turns baseball battle events into single lines of text on the ScrollTextAreaController attached
 * to the same GameObject. Each public entry point picks a template from the shared string table by
 * a fixed index, fills it through ExCombineString with player names or other table strings, and
 * appends it with AddLineText. Awake must run before any other call, because it caches the text
 * area and the table that every method reads. ShowResult sends each play result to a private
 * helper and then announces scoring runners. GetTip maps the same results to a message but returns
 * it instead of writing it.
 */
using System;
using System.Collections;
using Common.Settings.Tables;
using Engine.Utility;
using UnityEngine;

/// <summary>
/// Unity adds the text area component if it is missing, so the GetComponent call in Awake finds
/// one.
/// </summary>
[RequireComponent (typeof(ScrollTextAreaController))]
public class BattleBroadcaster : MonoBehaviour
{
    private ScrollTextAreaController _textArea;
    private StringTable stringTable;

    /// <summary>
    /// Caches both dependencies once, then empties the text area so a reused object starts with no
    /// lines.
    /// </summary>
    void Awake()
    {        
        _textArea = GetComponent<ScrollTextAreaController>();
        stringTable = Common.Settings.SBSettings.String;
        ResetData();
    }

    /// <summary>
    /// Clears only the visible text; the cached table and area stay in place.
    /// </summary>
    public void ResetData()
    {
        _textArea.ClearText();
    }

    public void ShowInningsInfo(int num, bool isUp)
    {
        // The half of the inning chooses between two table entries, and that text fills the second
        // slot of template 182 after the inning number.
        string innings = stringTable[isUp ? 318 : 319].Msg;
        string text = stringTable[182].Msg.ExCombineString(num, innings);

        _textArea.AddLineText(text);
    }

    /// <summary>
    /// Because this is an iterator, nothing in the body runs until it is enumerated, for example by
    /// StartCoroutine. All the work happens on the first MoveNext, since the only yield is the
    /// closing yield break.
    /// </summary>
    public IEnumerator ShowResult(Battle.Datas.PlayerBattleDB hitter, Battle.Datas.PlayerBattleDB pitcher, Battle.Datas.Cmd2348Data result)
    {
        switch (result.HitResult)
        {
            case Battle.Enums.Cmd2Sub.FLY_1B:
            case Battle.Enums.Cmd2Sub.LINE_1B:
            case Battle.Enums.Cmd2Sub.GROUND_1B:
            case Battle.Enums.Cmd2Sub.GROUND_THROUGH_1B:
            case Battle.Enums.Cmd2Sub.BUNT_1B:
            case Battle.Enums.Cmd2Sub.FLY_2B:
            case Battle.Enums.Cmd2Sub.FLY_3B:
            case Battle.Enums.Cmd2Sub.HOMERUN:
            case Battle.Enums.Cmd2Sub.ERROR:
            case Battle.Enums.Cmd2Sub.BUNT:
            case Battle.Enums.Cmd2Sub.BUNT_OUT:
            case Battle.Enums.Cmd2Sub.INFIELD_GROUND_KILL:
            case Battle.Enums.Cmd2Sub.INFIELD_GROUND_FC:
            case Battle.Enums.Cmd2Sub.INFIELD_GROUND_DOUBLE_KILL:
            case Battle.Enums.Cmd2Sub.INFIELD_FLY_KILL:
            case Battle.Enums.Cmd2Sub.OUTFIELDER_FLY_KILL:
            case Battle.Enums.Cmd2Sub.FOUL_KILL:
            case Battle.Enums.Cmd2Sub.INFIELD_LINE_DOUBLE_KILL:
            case Battle.Enums.Cmd2Sub.OUTFIELDER_FLY_SACRIFICE:
            case Battle.Enums.Cmd2Sub.OUTFIELDER_FLY_THROWING:
            case Battle.Enums.Cmd2Sub.TRIPLE_KILL:
                // Every batted-ball outcome, hits and outs alike, goes through one helper that
                // writes hitter, direction and result text.
                ShowHittingResult(hitter, result);
                break;
            case Battle.Enums.Cmd2Sub.BB:
                ShowWalks(pitcher, hitter);
                break;
            case Battle.Enums.Cmd2Sub.SO:
            case Battle.Enums.Cmd2Sub.BUNT_SO:
                ShowStrikeOuts(pitcher, hitter);                
                break;
            case Battle.Enums.Cmd2Sub.PB:
                ShowWildPitch(pitcher);
                break;
            case Battle.Enums.Cmd2Sub.PITCH_OUT:
                // Only the first running entry is read, so RunningWay needs at least one entry for
                // this result.
                ShowPitchOut(result.RunningWay[0].Runner);
                break;
            case Battle.Enums.Cmd2Sub.STOLE_SUCCESS:
                // Only the first runner who is not out is announced. The inner break leaves the
                // loop, and the break after the loop leaves the switch.
                foreach (Battle.Datas.RunningData rdata in result.RunningWay)
                {
                    if (!rdata.IsOut)
                    {
                        ShowStole(rdata.Runner, true);
                        break;
                    }
                }
                break;
            // Mirrors the success case and announces only the first runner marked out.
            case Battle.Enums.Cmd2Sub.STOLE_FAULT:
                foreach (Battle.Datas.RunningData rdata in result.RunningWay)
                {
                    if (rdata.IsOut)
                    {
                        ShowStole(rdata.Runner, false);
                        break;
                    }
                }
                break;
            // These results write no play line, but they still reach the scoring loop below, so
            // their runs are announced.
            case Battle.Enums.Cmd2Sub.IBB:
                break;
            case Battle.Enums.Cmd2Sub.SQUEEZE:
                break;
            case Battle.Enums.Cmd2Sub.BUNT_OUT_1:
                break;
            case Battle.Enums.Cmd2Sub.BUNT_OUT_2:
                break;
        }

        // Each runner who reached home on the play is announced after the play's own line.
        foreach (Battle.Datas.RunningData rdata in result.RunningWay)
        {
            if (rdata.IsGotPoint)
            {
                ShowAddScore(rdata.Runner);
            }
        }

        yield break;
    }

    /// <summary>
    /// Returns null for any result not listed, including IBB, SQUEEZE and both BUNT_OUT_n values,
    /// so callers must handle null.
    /// </summary>
    public string GetTip(Battle.Datas.Cmd2348Data result)
    {
        string tips = null;

        switch (result.HitResult)
        {
            case Battle.Enums.Cmd2Sub.FLY_1B:
            case Battle.Enums.Cmd2Sub.LINE_1B:
            case Battle.Enums.Cmd2Sub.GROUND_1B:
            case Battle.Enums.Cmd2Sub.GROUND_THROUGH_1B:
            case Battle.Enums.Cmd2Sub.BUNT_1B:
            case Battle.Enums.Cmd2Sub.FLY_2B:
            case Battle.Enums.Cmd2Sub.FLY_3B:
            case Battle.Enums.Cmd2Sub.HOMERUN:
            case Battle.Enums.Cmd2Sub.ERROR:
            case Battle.Enums.Cmd2Sub.BUNT:
            case Battle.Enums.Cmd2Sub.BUNT_OUT :
            case Battle.Enums.Cmd2Sub.INFIELD_GROUND_KILL:
            case Battle.Enums.Cmd2Sub.INFIELD_GROUND_FC:
            case Battle.Enums.Cmd2Sub.INFIELD_GROUND_DOUBLE_KILL:
            case Battle.Enums.Cmd2Sub.INFIELD_FLY_KILL:
            case Battle.Enums.Cmd2Sub.OUTFIELDER_FLY_KILL:
            case Battle.Enums.Cmd2Sub.FOUL_KILL:
            case Battle.Enums.Cmd2Sub.INFIELD_LINE_DOUBLE_KILL:
            case Battle.Enums.Cmd2Sub.OUTFIELDER_FLY_SACRIFICE:
            case Battle.Enums.Cmd2Sub.OUTFIELDER_FLY_THROWING:
            case Battle.Enums.Cmd2Sub.TRIPLE_KILL:
                // Result texts sit in a block starting at 105, indexed by the enum's integer value
                // minus one: a value of 1 gives 105 and a value of 3 gives 107. ShowHittingResult
                // uses the same formula, so the tip and the broadcast line show the same result
                // text.
                tips = stringTable[105 + (int)result.HitResult-1].Msg;
                break;
            case Battle.Enums.Cmd2Sub.BB:
                tips = stringTable[114].Msg;
                break;
            case Battle.Enums.Cmd2Sub.SO:
            case Battle.Enums.Cmd2Sub.BUNT_SO:
                tips = stringTable[116].Msg;
                break;
            case Battle.Enums.Cmd2Sub.PB:
                tips = stringTable[123].Msg;
                break;
            case Battle.Enums.Cmd2Sub.PITCH_OUT:
                tips = stringTable[132].Msg;
                break;
            case Battle.Enums.Cmd2Sub.STOLE_SUCCESS:
                tips = stringTable[133].Msg;
                break;
            case Battle.Enums.Cmd2Sub.STOLE_FAULT:
                tips = stringTable[134].Msg;
                break;
        }

        return tips;
    }

    void ShowStrikeOuts(Common.Players.PlayerBase pitcher, Common.Players.PlayerBase hitter)
    {
        // The hitter's name fills the template's first slot and the pitcher's the second, the
        // reverse of the parameter order.
        string text = stringTable[175].Msg.ExCombineString(hitter.Name, pitcher.Name);

        _textArea.AddLineText(text);
    }

    void ShowWalks(Common.Players.PlayerBase pitcher, Common.Players.PlayerBase hitter)
    {
        // Fills the slots in the same hitter-then-pitcher order as the strikeout line.
        string text = stringTable[176].Msg.ExCombineString(hitter.Name, pitcher.Name);

        _textArea.AddLineText( text);
    }

    void ShowWildPitch(Common.Players.PlayerBase pitcher)
    {
        string text = stringTable[178].Msg.ExCombineString(pitcher.Name);

        _textArea.AddLineText(text);
    }

    void ShowPitchOut(Common.Players.PlayerBase runner)
    {
        string text = stringTable[186].Msg.ExCombineString(runner.Name);

        _textArea.AddLineText(text);
    }

    /// <summary>
    /// One template is chosen by the outcome: 179 on success, 180 on failure.
    /// </summary>
    void ShowStole(Common.Players.PlayerBase runner, bool isSuccess)
    {
        string text = stringTable[isSuccess ? 179 : 180].Msg.ExCombineString(runner.Name);

        _textArea.AddLineText(text);
    }
    
    public void LaunchSkill(Common.Players.PlayerBase player, Battle.Enums.Cmd9_13 pos, Common.Settings.Tables.StringSkillTable.Row skill)
    {
        // A position outside the six listed cases keeps 0, so the position text comes from table
        // entry 0.
        int r = 0;

        switch (pos)
        {
            case Battle.Enums.Cmd9_13.FIELDER:
                r = 156;
                break;
            case Battle.Enums.Cmd9_13.PITCHER:
                r = 148;
                break;
            case Battle.Enums.Cmd9_13.BASE1:
                r = 153;
                break;
            case Battle.Enums.Cmd9_13.BASE2:
                r = 154;
                break;
            case Battle.Enums.Cmd9_13.CATCHER:
                r = 144;
                break;
            case Battle.Enums.Cmd9_13.BASE3:
                r = 143;
                break;
        }

        string position = stringTable[r].Msg;
        // Template 181 receives the position text, the player name and the skill name, in that
        // order.
        string text = stringTable[181].Msg.ExCombineString(position, player.Name, skill.Name);

        _textArea.AddLineText(text);
    }

    /// <summary>
    /// Writes one line using the incoming pitcher's name.
    /// </summary>
    public void ChangePitcher(Common.Players.PlayerBase pitcher)
    {
        string text = stringTable[185].Msg.ExCombineString(pitcher.Name);

        _textArea.AddLineText(text);
    }

    void ShowStatusChange(Common.Players.PlayerBase player, Json statusData)
    {

    }

    /// <summary>
    /// Called once for each runner whose IsGotPoint is set, so a play with three scoring runners
    /// adds three lines.
    /// </summary>
    void ShowAddScore(Common.Players.PlayerBase runner)
    {
        string text = stringTable[183].Msg.ExCombineString(runner.Name);

        _textArea.AddLineText(text);
    }

    void ShowHittingResult(Common.Players.PlayerBase hitter, Battle.Datas.Cmd2348Data result)
    {
        string text = null;

        // An error uses a two-slot template with no result text, because the result itself is
        // already the error.
        if (result.HitResult == Battle.Enums.Cmd2Sub.ERROR)
        {
            // Direction texts start at 140 and are indexed by the HitDirection value minus one:
            // direction 1 gives 140 and direction 2 gives 141.
            text = stringTable[184].Msg.ExCombineString(hitter.Name,
                    stringTable[140 + (int)result.HitDirection - 1].Msg);
        }
        else
        {
            // Other batted balls fill template 172 with the hitter, the direction text and the
            // result text, using the same result offset as GetTip.
            text = stringTable[172].Msg.ExCombineString(hitter.Name,
                                                                        stringTable[140 + (int)result.HitDirection - 1].Msg,
                                                                        stringTable[105 + (int)result.HitResult - 1].Msg);
        }

        _textArea.AddLineText(text);
    }
}

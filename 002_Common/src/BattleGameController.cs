/*
 * Plays back a precomputed baseball battle script from BattleDatas as a chain of UI animations.
 * GetBattleStep walks the step records and yields one IEnumerator per visible step: innings
 * changes, hitter and pitcher entries, plate appearances and status updates. InternalStartBattle
 * wraps each yielded step in an AdvancedRoutine and waits for it to finish before asking for the
 * next one. Keeping that wrapper in _routine lets Pause and StopAttack act on whatever is playing.
 * Attack, Defend, Inns and IsUp are set by FirstInns and NextInnings, and the later parsing and
 * animation helpers read them.
 */
using Battle.Datas;
using Battle.Enums;
using static Common.Data.Datas;
using Common.Players;
using Common.Settings;
using Common.Settings.Tables;
using Engine.Stage;
using Engine.Utility;
using LinqTools;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Stage controller that owns every battle widget and turns the step data into sequenced and
/// parallel coroutines built with CoroutineEx.
/// </summary>
public class BattleGameController : BaseStage
{
    [HeavyDutyInspector.Comment("背景", HeavyDutyInspector.CommentType.Info)]
    public UnityEngine.UI.RawImage ImgBk;
    /// <summary>
    /// Indices follow FielderPos, because FlyResultTip indexes this array with a FielderPos cast to
    /// int. NextInnings fills slots 0 to 7 and slot 9, and GetFielderByHitDirection never returns
    /// slot 8.
    /// </summary>
    [HeavyDutyInspector.Comment("防守球員(參考FielderPos):1B,2B,SS,3B,C,RF,CF,LF,DH(fake),P", HeavyDutyInspector.CommentType.Info)]
    public BattleFielderAC[] Fielders;
    [HeavyDutyInspector.Comment("跑者", HeavyDutyInspector.CommentType.Info)]
    public BattleRunnerAC[] Runners;
    [HeavyDutyInspector.Comment("球棒", HeavyDutyInspector.CommentType.Info)]
    public BattleBatAC BatAC;
    [HeavyDutyInspector.Comment("球", HeavyDutyInspector.CommentType.Info)]
    public BattleBallAC BallAC;
    [HeavyDutyInspector.Comment("等待控制器(等待打擊or等待開跑用)", HeavyDutyInspector.CommentType.Info)]
    public BattleWaitFrameAC WaitFrameAC;
    [HeavyDutyInspector.Comment("投野手資訊面板", HeavyDutyInspector.CommentType.Info)]
    public BattleInfoAC InfoAC;
    [HeavyDutyInspector.Comment("開打面板控制器", HeavyDutyInspector.CommentType.Info)]
    public BattleStartBattle StartBattleAC;
    [HeavyDutyInspector.Comment("技能發動面板控制器", HeavyDutyInspector.CommentType.Info)]
    public BattleLaunchSkill LaunchSkillAC;
    [HeavyDutyInspector.Comment("全壘打動畫控制器", HeavyDutyInspector.CommentType.Info)]
    public BattleHomerunAC HomerunAC;
    [HeavyDutyInspector.Comment("煙火動畫控制器", HeavyDutyInspector.CommentType.Info)]
    public BattleFireworksFactoryAC FireworksAC;
    [HeavyDutyInspector.Comment("盜壘成功動畫控制器", HeavyDutyInspector.CommentType.Info)]
    public BattleStolenBaseAC StolenSuccessAC;
    [HeavyDutyInspector.Comment("盜壘失敗動畫控制器", HeavyDutyInspector.CommentType.Info)]
    public BattleStolenBaseAC StolenFailAC;
    [HeavyDutyInspector.Comment("計分面板控制器", HeavyDutyInspector.CommentType.Info)]
    public BattleScoreboard ScoreboardAC;
    [HeavyDutyInspector.Comment("播報面板", HeavyDutyInspector.CommentType.Info)]
    public BattleBroadcaster Broadcaster;
    [HeavyDutyInspector.Comment("結算控制器", HeavyDutyInspector.CommentType.Info)]
    public BattleResultController BattleResult;
    [HeavyDutyInspector.Comment("開場技資訊面板", HeavyDutyInspector.CommentType.Info)]
    public BattleSkillInfoController SkillInfo;
    [HeavyDutyInspector.Comment("Tip容器", HeavyDutyInspector.CommentType.Info)]
    public UnityEngine.GameObject FlyTipContainer;
    [HeavyDutyInspector.Comment("打者Tip顯示位置", HeavyDutyInspector.CommentType.Info)]
    public UnityEngine.RectTransform TipHitterPos;
    [HeavyDutyInspector.Comment("打者Out顯示位置", HeavyDutyInspector.CommentType.Info)]
    public UnityEngine.RectTransform TipOutPos;
    [HeavyDutyInspector.Comment("暫停按鈕", HeavyDutyInspector.CommentType.Info)]
    public BattlePauseOrPlay PauseButton;

    /// <summary>
    /// Team currently batting; NextInnings sets it to _away when IsUp is true and to _home
    /// otherwise.
    /// </summary>
    public TeamInfo Attack
    {
        get;
        private set;
    }

    public TeamInfo Defend
    {
        get;
        private set;
    }

    /// <summary>
    /// Inning counter; NextInnings raises it only when IsUp turns true, so both halves of an inning
    /// share one number.
    /// </summary>
    public int Inns
    {
        get;
        private set;
    }

    public bool IsUp
    {
        get;
        private set;
    }

    /// <summary>
    /// Raw step record being played, assigned by GetBattleStep before the step is parsed.
    /// </summary>
    public Json CurrentStep
    {
        get;
        private set;
    }

    /// <summary>
    /// Wrapper around the step that is running now. It stays set after the last step ends and is
    /// cleared only by StopAttack.
    /// </summary>
    private AdvancedRoutine _routine;
    private TeamInfo _away;
    private TeamInfo _home;
    private bool _isPause = false;
    /// <summary>
    /// Pause value saved by ShowSkillInfo and restored by HideSkillInfo. A second ShowSkillInfo
    /// before HideSkillInfo overwrites it with true.
    /// </summary>
    private bool _skillPauseStatus = false;
    /// <summary>
    /// Stage arguments kept from ShowStage so that Back can hand them to
    /// StageManager.RestoreLastScene.
    /// </summary>
    private object[] _param;
    
    #region IStage
    public override IEnumerator ShowStage(SID fromSid, object[] param)
    {
        _param = param;
        MainControl.LogScreen(SID.BattleGameController.ToString());
        return MainControl.Instance.HideLoadPage();
    }

    public override void AwakeStage()
    {
        AudioManagerEx.Play(AudioID.Battle);
        StartBattle();
    }

    /// <summary>
    /// Stops every animator trigger routine and the running step so nothing keeps animating after
    /// the stage object is gone.
    /// </summary>
    private void OnDestroy()
    {
        BattleAnimatorTriggerRoutine.StopAll();
        StopAttack();
    }
    #endregion

    #region 外部
    public void ShowResultPanel()
    {
        Pause = true;
        BattleResult.Show(true);
    }

    public void ShowSkillInfo()
    {
        // The current pause state is stored before forcing a pause, so closing the panel returns
        // to whatever state the player had.
        _skillPauseStatus = Pause;
        Pause = true;
        SkillInfo.Show();
    }
    public void HideSkillInfo()
    {
        SkillInfo.Hide();
        Pause = _skillPauseStatus;
    }

    /// <summary>
    /// Starts a battle, or restarts it if one is already playing.
    /// </summary>
    public void StartBattle()
    {
        // A background is picked only while no step has ever run. A replay after the battle, or a
        // restart during it, keeps the current image because _routine is still set at this point.
        if (_routine == null)
        {
            ImgBk.ExSetTextureFromBundle("images/battle/bg/bg_" + RandomEx.GetInt(0, 12), 1);
        }            
        if (_routine != null)
        {
            // StopAttack also calls StopAllCoroutines, which ends the previous InternalStartBattle
            // before the new one starts.
            StopAttack();
        }        
        StartCoroutine(InternalStartBattle());
    }
    /// <summary>
    /// Pausing spreads to the current step routine, to all animator trigger routines and to the
    /// pause button. Setting the value it already has does nothing.
    /// </summary>
    public bool Pause
    {
        get
        {
            return _isPause;
        }
        set
        {
            if (_isPause == value)
            {
                return;
            }
            _isPause = value;
            if (_routine != null)
            {
                _routine.Pause = value;
            }
            BattleAnimatorTriggerRoutine.PauseAll = value;
            PauseButton.Pause = value;
            if (value)
            {
                FireworksAC.HideFires();
            }
        }
    }
    
    /// <summary>
    /// Pause is cleared before stopping so the shared animator-trigger pause flag and the button do
    /// not stay paused for the next battle. Without a routine the method does nothing, including
    /// not stopping coroutines.
    /// </summary>
    public void StopAttack()
    {
        if (_routine != null)
        {
            Pause = false;
            _routine.Stop();
            _routine = null;
            StopAllCoroutines();
        }
    }

    /// <summary>
    /// The load page is shown first, and then the previous scene is restored with the original
    /// stage arguments, in that order.
    /// </summary>
    public void Back()
    {
        CoroutineEx.StartSerialRoutines(MainControl.Instance.ShowLoadPage(), StageManager.RestoreLastScene(_param));
    }
    #endregion

    #region 開始
    /// <summary>
    /// Runs one step at a time. GetBattleStep is lazy, so each step's setup code, such as
    /// NextInnings or the Defend.NextPitcher call, runs only after the previous step has finished
    /// playing.
    /// </summary>
    private IEnumerator InternalStartBattle()
    {
        foreach (var step in GetBattleStep())
        {
            _routine = new AdvancedRoutine(step);
            yield return StartCoroutine(_routine);
        }
    }

    /// <summary>
    /// Turns the step records into playable steps. FirstInns always comes first, and the records
    /// from GetBattleStepDatas follow in order. The first element of each record holds its
    /// CmdState.
    /// </summary>
    private IEnumerable<IEnumerator> GetBattleStep()
    {
        yield return FirstInns();
        // True at the start and after every innings change, so the first plate appearance of a
        // half-inning always brings a hitter in.
        var enterHitter = true;
        foreach (var data in BattleDatas.GetBattleStepDatas())
        {
            // Ball animator and fireworks are reset before every record so a home run's effects
            // never carry into the next step.
            BallAC.ResetAnimator();
            FireworksAC.HideFires();
            CurrentStep = data;
            var state = (CmdState)data[0].IntValue;
            switch (state)
            {
                case CmdState.PA:
                case CmdState.NOPA:
                    // A new hitter enters after a completed PA. After a NOPA record the same
                    // hitter stays, so a NOPA followed by a PA plays both with one hitter at the
                    // plate.
                    if (enterHitter || Attack.NextChangeHitter)
                    {
                        enterHitter = false;
                        yield return NextHitterEnter();
                    }
                    foreach (var action in GetPAStep(data))
                    {
                        yield return action;
                    }
                    Attack.NextChangeHitter = state == CmdState.PA;
                    break;
                case CmdState.NEXT:
                    // Everyone leaves before NextInnings swaps Attack and Defend and reassigns the
                    // fielder players; only then do the new defenders enter.
                    yield return AllPlayersLeave();
                    NextInnings();
                    yield return DefendPlayersEnter();
                    enterHitter = true;
                    break;
                case CmdState.GAMEOVER:
                    yield return GameOver();
                    break;
                case CmdState.CHANGE_PITCHER:
                    // Slot 9 is the pitcher; the old pitcher's exit finishes before
                    // NextPitcherEnter assigns the new one.
                    yield return Fielders[9].GoLeave();
                    yield return NextPitcherEnter(data[1].IntValue);
                    break;
                case CmdState.STATUS_BACK:
                    ChangeStatus(data[1]);
                    break;
            }
        }
    }

    /// <summary>
    /// The team, fielder widget, info panel and broadcast are updated when this is called, and only
    /// the returned walk-in and info animation are deferred.
    /// </summary>
    private IEnumerator NextPitcherEnter(int index)
    {
        Defend.NextPitcher(index);
        var fielder = Fielders[9];
        var player = Defend.CurrentPitcher;
        fielder.Player = player;
        InfoAC.SetPitcher(player, Defend.CurrentPitcherIndex);
        Broadcaster.ChangePitcher(player);
        // The pitcher's entry and the info panel wave play at the same time.
        return CoroutineEx.ParallelRoutines(fielder.GoEnter(), InfoAC.WavePitcherInfo());        
    }

    /// <summary>
    /// All defenders enter together with the full info panel wave. Nothing here assigns players,
    /// because NextInnings already did.
    /// </summary>
    private IEnumerator DefendPlayersEnter()
    {
        var enters = new List<IEnumerator>();
        Fielders.ForEach(f =>
        {
            enters.Add(f.GoEnter());
        });
        enters.Add(InfoAC.WaveAllInfo());
        return CoroutineEx.ParallelRoutines(enters.ToArray());
    }

    /// <summary>
    /// Every fielder leaves. Only runners not already in the OUT position are sent out, and all
    /// these exits run in parallel.
    /// </summary>
    public IEnumerator AllPlayersLeave()
    {
        var leaves = new List<IEnumerator>();
        Fielders.ForEach(f => 
        {
            leaves.Add(f.GoLeave());
        });
        foreach (var runner in Runners)
        {
            if (runner.Pos != RunnerPos.OUT)
            {
                leaves.Add(runner.GoOut());
            }
        }
        return CoroutineEx.ParallelRoutines(leaves.ToArray());
    }

    /// <summary>
    /// Advances the batting order, then reuses the first runner widget sitting in the OUT position
    /// as the batter. Runners.First throws if none is free.
    /// </summary>
    private IEnumerator NextHitterEnter()
    {
        Attack.ChangeNextHitter();
        var runner = Runners.First(r => r.Pos == RunnerPos.OUT);
        runner.Player = Attack.CurrentHitter;
        InfoAC.SetHitter(Attack.CurrentHitter, Attack.CurrentHitterIndex, Attack.NextHitter);
        DebugEx.Log("打者進場:", Attack.CurrentHitter.Name);
        return runner.GoHitter();
    }
    #endregion

    #region PA解析
    /// <summary>
    /// Reads the sub-commands of one PA or NOPA record. Entries that are not arrays are skipped. An
    /// entry whose own first element is an array is the 2348 play description, and any other entry
    /// starts with a CmdType.
    /// </summary>
    private IEnumerable<IEnumerator> GetPAStep(Json data)
    {
        var count = data.Count;
        var hasParser2348 = false;
        for (int i = 0; i < count; i++)
        {
            var cmdData = data[i];
            if(!cmdData.IsArray)
            {
                continue;
            }
            if(cmdData[0].IsArray)
            {
                // Only the first 2348 entry in a record is played; any later one is logged and
                // ignored.
                if(hasParser2348)
                {
                    DebugEx.LogError("包含了兩個2348的指令碼:", data.ToString());
                }
                else
                {
                    hasParser2348 = true;
                    foreach (var step in Get2348Step(cmdData))
                    {
                        yield return step;
                    }
                }
            }
            else
            {
                var cmdType = (CmdType)cmdData[0].IntValue;
                switch (cmdType)
                {
                    case CmdType.INGAME_SKILL:
                        yield return LaunchSkill(cmdData[1]);
                        break;
                    case CmdType.STATUS_CHANGE:
                        ChangeStatus(cmdData[1]);
                        break;
                    case CmdType.STATUS_EQUIP_CHANGE:                        
                        // Equipment status changes are accepted but have no visible effect.
                        break;
                }
            }
        }
    }
    #endregion

    #region 2348解析
    /// <summary>
    /// Builds the animation for one play from its parsed Cmd2348Data. Each HitResult group picks a
    /// pitch or pitch-and-swing, a bat animation, sounds and a nesting of ball flight, throws,
    /// tips, broadcast and running. Results with no case, and the four empty cases, play nothing,
    /// but the scoreboard update at the end still runs for every result.
    /// </summary>
    private IEnumerable<IEnumerator> Get2348Step(Json data)
    {
        var data2348 = new Cmd2348Data(data);
        switch (data2348.HitResult)
        {
            case Cmd2Sub.FLY_1B:
            case Cmd2Sub.LINE_1B:
            case Cmd2Sub.GROUND_1B:
            case Cmd2Sub.GROUND_THROUGH_1B:
            case Cmd2Sub.FLY_2B:
            case Cmd2Sub.FLY_3B:
            case Cmd2Sub.ERROR:
                BallAC.GoPitchingHitting();
                // Waiting for the hit frame comes before the swing, and the run wait comes after
                // it, so the bat animation lines up with the pitch and the runners start after
                // contact.
                yield return WaitFrameAC.WaitForHit();
                BatAC.GoHit();
                AudioManagerEx.Play(AudioID.BattleHit);
                yield return WaitFrameAC.WaitForRun();
                // The ball flight finishes first, and then the throws, followed by the tip, play
                // alongside the broadcast, while runners move during the whole sequence.
                yield return CoroutineEx.ParallelRoutines(
                    CoroutineEx.SerialRoutines(
                        BallAC.GoFly(data2348, RandomEx.GetFloat(0.75f, 0.95f)),
                        CoroutineEx.ParallelRoutines(
                            CoroutineEx.SerialRoutines(Throwing(data2348), FlyResultTip(data2348)),
                            BroadcastResult(data2348))),
                    Running(data2348));
                break;
            case Cmd2Sub.BUNT_1B:
            case Cmd2Sub.BUNT:
                BallAC.GoPitchingHitting();
                yield return WaitFrameAC.WaitForHit();
                BatAC.GoShortHit();
                AudioManagerEx.Play(AudioID.BattleHit);
                yield return WaitFrameAC.WaitForRun();
                // Same as a hit, except the tip plays at the same time as the throws rather than
                // after them.
                yield return CoroutineEx.ParallelRoutines(
                    CoroutineEx.SerialRoutines(
                        BallAC.GoFly(data2348, RandomEx.GetFloat(0.75f, 0.95f)),
                        CoroutineEx.ParallelRoutines(
                            Throwing(data2348),
                            FlyResultTip(data2348),
                            BroadcastResult(data2348))),
                    Running(data2348));
                break;
            case Cmd2Sub.INFIELD_GROUND_KILL:
            case Cmd2Sub.INFIELD_GROUND_FC:
            case Cmd2Sub.INFIELD_GROUND_DOUBLE_KILL:            
            case Cmd2Sub.OUTFIELDER_FLY_THROWING:
            case Cmd2Sub.TRIPLE_KILL:
                BallAC.GoPitchingHitting();
                yield return WaitFrameAC.WaitForHit();
                BatAC.GoHit();
                yield return WaitFrameAC.WaitForRun();
                // Grounders and force plays pass 2 as the speed value to the ball flight and
                // throws and 0.8 to running; these values set this group apart from the hit group.
                yield return CoroutineEx.ParallelRoutines(
                    CoroutineEx.SerialRoutines(
                        BallAC.GoFly(data2348, 2f),
                        CoroutineEx.ParallelRoutines(
                            CoroutineEx.SerialRoutines(Throwing(data2348, 2f), FlyResultTip(data2348)),
                            BroadcastResult(data2348))),
                    Running(data2348, 0.8f));
                break;
            case Cmd2Sub.HOMERUN:
                BallAC.GoPitchingHitting();
                yield return WaitFrameAC.WaitForHit();
                AudioManagerEx.Play(AudioID.Click2);
                // The home run banner plays to the end before the swing, the fireworks and the
                // cheer.
                yield return HomerunAC.Show();
                AudioManagerEx.Play(AudioID.Combo);
                BatAC.GoHit();
                AudioManagerEx.Play(AudioID.BattleHit);
                FireworksAC.ShowFires();
                AudioManagerEx.Play(AudioID.CheerUp2);
                yield return WaitFrameAC.WaitForRun();
                // Ball flight with throws, the tip, the broadcast and running all start together.
                yield return CoroutineEx.ParallelRoutines(
                    CoroutineEx.SerialRoutines(
                        BallAC.GoFly(data2348, 1f),
                        Throwing(data2348)),
                    FlyResultTip(data2348),
                    BroadcastResult(data2348),
                    Running(data2348));
                break;
            case Cmd2Sub.INFIELD_FLY_KILL:
            case Cmd2Sub.OUTFIELDER_FLY_KILL:
            case Cmd2Sub.FOUL_KILL:
            case Cmd2Sub.INFIELD_LINE_DOUBLE_KILL:
            case Cmd2Sub.OUTFIELDER_FLY_SACRIFICE:
                // Runners who leave their base start moving before the pitch, and the catch
                // animation follows the tip in sequence.
                yield return RunnerLeaveBase(data2348);
                BallAC.GoPitchingHitting();
                yield return WaitFrameAC.WaitForHit();
                BatAC.GoHit();
                yield return WaitFrameAC.WaitForRun();
                yield return CoroutineEx.ParallelRoutines(
                    CoroutineEx.SerialRoutines(
                        BallAC.GoFly(data2348, RandomEx.GetFloat(1.15f, 1.25f)),
                        FlyResultTip(data2348),
                        FieldersGot(data2348),
                        CoroutineEx.ParallelRoutines(
                            Throwing(data2348), 
                            BroadcastResult(data2348))),
                    Running(data2348));
                break;
            case Cmd2Sub.BUNT_OUT:
                yield return RunnerLeaveBase(data2348);
                BallAC.GoPitchingHitting();
                yield return WaitFrameAC.WaitForHit();
                BatAC.GoShortHit();
                yield return WaitFrameAC.WaitForRun();
                yield return CoroutineEx.ParallelRoutines(
                    CoroutineEx.SerialRoutines(
                        BallAC.GoFly(data2348, RandomEx.GetFloat(1.15f, 1.25f)),
                        FlyResultTip(data2348),
                        FieldersGot(data2348),
                        CoroutineEx.ParallelRoutines(
                            Throwing(data2348),
                            BroadcastResult(data2348))),
                    Running(data2348));
                break;
            case Cmd2Sub.BUNT_SO:
                BallAC.GoPitchingHitting();
                yield return WaitFrameAC.WaitForHit();
                BatAC.GoShortHit();
                yield return WaitFrameAC.WaitForRun();
                AudioManagerEx.Play(AudioID.HitEmpty);
                // No ball flight on a bunt strikeout: after the empty swing only running, the tip
                // and the broadcast play.
                yield return CoroutineEx.ParallelRoutines(Running(data2348), FlyResultTip(data2348), BroadcastResult(data2348));
                break;
            case Cmd2Sub.PITCH_OUT:
                yield return RunnerLeaveBase(data2348);
                // A pitch-out has no swing. The throw and its tip play alongside running, and the
                // broadcast starts only after both finish.
                yield return CoroutineEx.ParallelRoutines(
                    CoroutineEx.SerialRoutines(Throwing(data2348, RandomEx.GetFloat(1.25f, 1.35f)), FlyResultTip(data2348)), 
                    Running(data2348));
                yield return BroadcastResult(data2348);
                break;
            case Cmd2Sub.STOLE_SUCCESS:
                yield return RunnerLeaveBase(data2348);
                yield return BallAC.GoPitching();
                AudioManagerEx.Play(AudioID.Steal);
                // The steal banner finishes before the catcher's throw and the runners' movement
                // begin.
                yield return StolenSuccessAC.Show();
                AudioManagerEx.Play(AudioID.CheerUp2);
                yield return CoroutineEx.ParallelRoutines(
                    CoroutineEx.SerialRoutines(Throwing(data2348, RandomEx.GetFloat(0.65f, 0.75f)), FlyResultTip(data2348)),
                    Running(data2348));
                yield return BroadcastResult(data2348);
                break;
            case Cmd2Sub.STOLE_FAULT:
                yield return RunnerLeaveBase(data2348);
                yield return BallAC.GoPitching();
                AudioManagerEx.Play(AudioID.Steal);
                yield return StolenFailAC.Show();
                AudioManagerEx.Play(AudioID.Suu);
                yield return CoroutineEx.ParallelRoutines(
                    CoroutineEx.SerialRoutines(Throwing(data2348, RandomEx.GetFloat(1.25f, 1.35f)), FlyResultTip(data2348)),
                    Running(data2348));
                yield return BroadcastResult(data2348);
                break;
            case Cmd2Sub.BB:
            case Cmd2Sub.PB:
                // A walk or passed ball plays only the pitch, then running, the tip and the
                // broadcast together.
                yield return BallAC.GoPitching();
                yield return CoroutineEx.ParallelRoutines(Running(data2348), FlyResultTip(data2348), BroadcastResult(data2348));
                break;
            case Cmd2Sub.SO:
                BallAC.GoPitchingHitting();
                yield return WaitFrameAC.WaitForHit();
                BatAC.GoHit();
                yield return WaitFrameAC.WaitForRun();
                AudioManagerEx.Play(AudioID.HitEmpty);
                AudioManagerEx.Play(AudioID.Suu);
                yield return CoroutineEx.ParallelRoutines(Running(data2348), FlyResultTip(data2348), BroadcastResult(data2348));
                break;
            case Cmd2Sub.IBB:
                break;
            case Cmd2Sub.SQUEEZE:
                break;
            case Cmd2Sub.BUNT_OUT_1:
                break;
            case Cmd2Sub.BUNT_OUT_2:
                break;
        }
        // Scoreboard runs, hits, errors and outs are refreshed after the play animation, and this
        // runs whatever HitResult was.
        yield return ScoreboardAC.UpdateRHEO(data2348);
    }

    /// <summary>
    /// Plays the catching fielder's GoOut animation. If the hit direction maps to no fielder, an
    /// EmptyRoutine is returned so the serial chain can still go on.
    /// </summary>
    private IEnumerator FieldersGot(Cmd2348Data data2348)
    {
        var target = GetFielderByHitDirection(data2348);
        if (target != null)
        {
            return target.GoOut();
        }
        return new EmptyRoutine();
    }

    /// <summary>
    /// Maps a hit direction to its fielder widget. Pitcher balls go to slot 9, and directions not
    /// listed return null.
    /// </summary>
    private BattleFielderAC GetFielderByHitDirection(Cmd2348Data data)
    {        
        switch (data.HitDirection)
        {
            case Cmd2Main.B1:
                return Fielders[0];
            case Cmd2Main.B2:
                return Fielders[1];
            case Cmd2Main.SS:
                return Fielders[2];
            case Cmd2Main.B3:
                return Fielders[3];
            case Cmd2Main.C:
                return Fielders[4];
            case Cmd2Main.RF:
                return Fielders[5];
            case Cmd2Main.CF:
                return Fielders[6];
            case Cmd2Main.LF:
                return Fielders[7];
            case Cmd2Main.P:
                return Fielders[9];
            default:
                return null;
        }
    }

    /// <summary>
    /// Each entry in data describes one player. That player's SkillValue is replaced with the four
    /// floats at entries 3 to 6. Then both info panels and all runner and fielder skill effects are
    /// redrawn, with null passed as the next hitter.
    /// </summary>
    private void ChangeStatus(Json data)
    {
        foreach (var playerData in data)
        {
            var player = GetPlayerFromStatusData(playerData);
            player.Status.SkillValue = new PlayerStatusData.SkillData
            {
                Values = GetValuesFromStatsData(playerData)
            };
        }        
        InfoAC.SetPitcher(Defend.CurrentPitcher, Defend.CurrentPitcherIndex);
        InfoAC.SetHitter(Attack.CurrentHitter, Attack.CurrentHitterIndex, null);
        Runners.ForEach(r => 
        {
            r.RefreshSkillEffects();
        });
        Fielders.ForEach(f => 
        {
            f.RefreshSkillEffects();
        });
    }

    /// <summary>
    /// data[3] indexes SBSettings.StringSkill, and data[1] is passed to the broadcaster as the
    /// Cmd9_13 role of the player using the skill.
    /// </summary>
    private IEnumerator LaunchSkill(Json data)
    {
        PlayerBase player = GetPlayerFromStatusData(data);
        var skill = SBSettings.StringSkill[data[3].IntValue];
        Broadcaster.LaunchSkill(player, (Cmd9_13)data[1].IntValue, skill);
        return LaunchSkillAC.LaunchSkill(player, skill);
    }

    /// <summary>
    /// Finds a player from a status or skill record. data[0] equal to 1 means the home team, and
    /// any other value means away. data[1] is the Cmd9_13 role and data[2] is a 1-based index, so a
    /// FIELDER record with 3 reads team.Hitters[2]. Base roles ignore team and index and return
    /// whoever is standing on that base right now. CATCHER always returns team.Fielders[4]. Any
    /// other role throws.
    /// </summary>
    private PlayerBattleDB GetPlayerFromStatusData(Json data)
    {
        var team = data[0].IntValue == 1 ? _home : _away;
        var cmd = data[1].IntValue;
        var index = data[2].IntValue - 1;
        switch ((Cmd9_13)cmd)
        {
            case Cmd9_13.FIELDER:
                return team.Hitters[index];
            case Cmd9_13.PITCHER:
                return team.Pitchers[index];
            case Cmd9_13.BASE1:
                return Runners.First(r => r.Pos == RunnerPos.BASE_1_RUNNER).Player;
            case Cmd9_13.BASE2:
                return Runners.First(r => r.Pos == RunnerPos.BASE_2_RUNNER).Player;
            case Cmd9_13.CATCHER:
                return team.Fielders[4];
            case Cmd9_13.BASE3:
                return Runners.First(r => r.Pos == RunnerPos.BASE_3_RUNNER).Player;
        }
        throw new Exception("未知的球員資料(status/skill):" + data.ToString());
    }

    /// <summary>
    /// Entries 3 to 6 of a stats record are always read as the four skill values, so every record
    /// needs at least seven entries.
    /// </summary>
    private float[] GetValuesFromStatsData(Json json)
    {
        return new float[]
        {
            json[3].FloatValue,
            json[4].FloatValue,
            json[5].FloatValue,
            json[6].FloatValue
        };
    }

    /// <summary>
    /// Builds one throw per consecutive pair in ThrowingWay, skipping pairs with the same position.
    /// For a way of [a, a, b] the only throw goes to b, and the throws play one after another. The
    /// from and to players are looked up only for the log line.
    /// </summary>
    private IEnumerator Throwing(Cmd2348Data data, float speed = 1f)
    {
        var list = data.ThrowingWay;
        if (list != null && list.Count > 0)
        {
            var enter = new List<IEnumerator>();
            // j is the last index, so i stops one short and list[i + 1] always stays in range.
            for (int i = 0, j = list.Count - 1; i < j; i++)
            {
                var startPos = list[i];
                var endPos = list[i + 1];
                if (startPos == endPos)
                {
                    continue;
                }
                var from = GetPlayerFromFielderPos(startPos);
                var to = GetPlayerFromFielderPos(endPos);
                DebugEx.Log("傳球", $"{from.Name}({startPos.ToString()})", "傳給", $"{to.Name}({endPos.ToString()})");
                enter.Add(BallAC.GoThrowing(endPos, speed));
            }
            return CoroutineEx.SerialRoutines(enter.ToArray());
        }
        return CoroutineEx.EmptyRoutine;
    }

    /// <summary>
    /// PITCHER resolves to the current pitcher, and every other position indexes Defend.Fielders by
    /// its enum value.
    /// </summary>
    private PlayerDB GetPlayerFromFielderPos(FielderPos pos)
    {
        if (pos == FielderPos.PITCHER)
        {
            return Defend.CurrentPitcher;
        }
        return Defend.Fielders[(int)pos];
    }

    /// <summary>
    /// Each RunningWay entry becomes one runner's serial chain of base moves, and all runners'
    /// chains play in parallel. Each runner is found by its starting position when this method is
    /// called, not when the animation plays.
    /// </summary>
    private IEnumerator Running(Cmd2348Data data, float speed = 1f)
    {
        var runnings = data.RunningWay;
        if (runnings == null || runnings.Count == 0)
        {
            return null;
        }
        var list = new List<IEnumerator>(); //通聯條件:有連接的數字串將會在同一個Routine內執行
        for (int i = 0; i < runnings.Count; i++)
        {
            var routines = new List<IEnumerator>();
            var running = runnings[i];
            var from = (int)running.From;
            var runner = Runners.First(r => r.Pos == running.From);
            running.Runner = runner.Player;
            var to = (int)running.To;
            // Forward runs visit every position in between. If From casts to 1 and To casts to 3,
            // the chain is GoBase((RunnerPos)2) and then GoBase((RunnerPos)3).
            if (from < to)
            {
                for (int j = from + 1; j <= to; j++)
                {
                    var nextPos = (RunnerPos)j;
                    // A runner who scores goes to the RunnerPos.BASE position first and then
                    // leaves the field with GoOut.
                    if (nextPos == RunnerPos.BASE && running.IsGotPoint)
                    {
                        routines.Add(runner.GoBase(nextPos, speed));
                        routines.Add(runner.GoOut());
                    }
                    else
                    {
                        routines.Add(runner.GoBase(nextPos, speed));
                    }
                }
            }
            else if (from == to && running.IsLeaveBase)
            {
                routines.Add(runner.GoBase(running.To, speed));
            }
            // An out is added after any movement, so a runner can be thrown out after advancing.
            if (running.IsOut)
            {
                routines.Add(runner.GoOut());
            }
            list.Add(CoroutineEx.SerialRoutines(routines.ToArray()));
        }        
        return CoroutineEx.ParallelRoutines(list.ToArray());
    }
    #endregion

    private IEnumerator GameOver()
    {
        DebugEx.Log("遊戲結束");
        // Shows the result panel; the battle coroutine ends because the data has no more records
        // after this.
        BattleResult.Show(true);
        yield break;
    }

    /// <summary>
    /// Resets every widget, builds both teams from BattleDatas, applies the opening skill data,
    /// then starts the first half-inning. All of this runs when GetBattleStep calls it, and only
    /// the opening panel animation is returned.
    /// </summary>
    private IEnumerator FirstInns()
    {
        Fielders.ForEach(f =>
        {
            f.ResetAnimator();
        });
        BatAC.ResetAnimator();
        BallAC.ResetAnimator();
        InfoAC.ResetAnimator();
        StartBattleAC.ResetAnimator();
        LaunchSkillAC.ResetAnimator();
        ScoreboardAC.ResetData();
        Broadcaster.ResetData();
        BattleResult.Hide();
        SkillInfo.Hide();
        WaitFrameAC.ResetAnimator();
        HomerunAC.gameObject.SetActive(false);
        FireworksAC.HideFires();
        StolenFailAC.gameObject.SetActive(false);
        StolenSuccessAC.gameObject.SetActive(false);

        _home = new TeamInfo(BattleDatas.HomeTeamData, true);
        _away = new TeamInfo(BattleDatas.AwayTeamData, false);
        // Must run after both teams exist, because GetPlayerFromStatusData reads _home and _away.
        ParsePlayerStatus();
        ScoreboardAC.Init(_away, _home);
        StartBattleAC.Init(_away, _home);
        SkillInfo.Init(_away, _home);

        // With Inns 0 and IsUp false, the NextInnings call below gives inning 1 with the away team
        // batting.
        Inns = 0;
        IsUp = false;
        NextInnings();
        return StartBattleAC.Show();
    }

    /// <summary>
    /// Applies opening skills and starting stat bonuses before the first pitch.
    /// </summary>
    private void ParsePlayerStatus()
    {
        var startSkillData = BattleDatas.StartSkillData;
        if (startSkillData != null)
        {
            // StartSkillData skips index 0 and is then read as pairs: a skill header at i and its
            // affected players at i + 1. With a Count of 5 the pairs are 1 and 2, then 3 and 4.
            for (int i = 1, j = startSkillData.Count; i < j; i += 2)
            {
                var skill = startSkillData[i][1];
                if (skill != null)
                {
                    // skill[0] names the team that used the skill, and skill[3] is its id.
                    var team = skill[0].IntValue == 1 ? _home : _away;
                    var statsList = startSkillData[i + 1];
                    for (int k = 1, l = statsList.Count; k < l; k++)
                    {
                        var statsData = statsList[k];
                        var player = GetPlayerFromStatusData(statsData);
                        // Players on the team that used the skill get the skill as a buff, and
                        // players on the other team get it as a debuff.
                        var skills = player.Team == team ? player.Status.StartBuff : player.Status.StartDebuff;
                        skills.Add(new PlayerStatusData.SkillData
                        {
                            Id = skill[3].IntValue,
                            Values = GetValuesFromStatsData(statsData)
                        });
                    }
                }
            }
        }
        var startProperty = BattleDatas.StartSkillValueData;
        if (startProperty != null)
        {
            // Each record after index 0 sets one player's StartValue and adds its four values to
            // the team's StartValue totals. A player listed twice keeps only the last StartValue,
            // while the team total includes both.
            for (int i = 1, j = startProperty.Count; i < j; i++)
            {
                var statsData = startProperty[i];
                var player = GetPlayerFromStatusData(statsData);
                player.Status.StartValue = new PlayerStatusData.SkillData
                {
                    Values = GetValuesFromStatsData(statsData)
                };
                for (var k = 0; k < 4; k++)
                {
                    player.Team.StartValue.Values[k] += player.Status.StartValue.Values[k];
                }
            }
        }
    }

    /// <summary>
    /// Switches to the other half-inning, swaps Attack and Defend, and puts the defending team's
    /// players onto fielder slots 0 to 7 and the pitcher onto slot 9.
    /// </summary>
    private void NextInnings()
    {
        // The inning number goes up only when the top half begins, so the bottom half keeps the
        // same Inns value.
        IsUp = !IsUp;
        if (IsUp)
        {
            Inns++;
        }
        Attack = IsUp ? _away : _home;
        Defend = IsUp ? _home : _away;
        ScoreboardAC.InitInns(Inns, IsUp);
        for (var i = 0; i < 8; i++)
        {
            Fielders[i].Player = Defend.Fielders[i];
        }
        Fielders[9].Player = Defend.CurrentPitcher;
        Runners.ForEach(r => r.ResetAnimator());
        InfoAC.SetPitcher(Defend.CurrentPitcher, Defend.CurrentPitcherIndex);
        Broadcaster.ShowInningsInfo(Inns, IsUp);
    }

    /// <summary>
    /// Passes the current hitter and pitcher so the broadcaster can word the play result.
    /// </summary>
    private IEnumerator BroadcastResult(Cmd2348Data result)
    {
        return Broadcaster.ShowResult(Attack.CurrentHitter, Defend.CurrentPitcher, result);
    }
    
    /// <summary>
    /// Shows the broadcaster's floating tip for a play, if it has one. Balls in play place the tip
    /// at the last fielder in the throw path, or at the fielder in the hit direction when there are
    /// no throws. Home runs, walks, strikeouts and passed balls use the hitter position, and
    /// pitch-outs and steals use the last throw target. If no position is found, nothing is shown.
    /// </summary>
    private IEnumerator FlyResultTip(Cmd2348Data result)
    {
        var tip = Broadcaster.GetTip(result);
        if (!string.IsNullOrEmpty(tip))
        {
            UnityEngine.RectTransform pos = null;
            switch (result.HitResult)
            {
                case Cmd2Sub.FLY_1B:
                case Cmd2Sub.LINE_1B:
                case Cmd2Sub.GROUND_1B:
                case Cmd2Sub.GROUND_THROUGH_1B:
                case Cmd2Sub.BUNT_1B:
                case Cmd2Sub.FLY_2B:
                case Cmd2Sub.FLY_3B:
                case Cmd2Sub.ERROR:
                case Cmd2Sub.BUNT:
                case Cmd2Sub.BUNT_OUT:
                case Cmd2Sub.INFIELD_GROUND_KILL:
                case Cmd2Sub.INFIELD_GROUND_FC:
                case Cmd2Sub.INFIELD_GROUND_DOUBLE_KILL:
                case Cmd2Sub.INFIELD_FLY_KILL:
                case Cmd2Sub.OUTFIELDER_FLY_KILL:
                case Cmd2Sub.FOUL_KILL:
                case Cmd2Sub.INFIELD_LINE_DOUBLE_KILL:
                case Cmd2Sub.OUTFIELDER_FLY_SACRIFICE:
                case Cmd2Sub.OUTFIELDER_FLY_THROWING:
                case Cmd2Sub.TRIPLE_KILL:
                    if (result.ThrowingWay != null && result.ThrowingWay.Count > 0)
                    {
                        // A FielderPos value cast to int selects the matching slot in Fielders.
                        pos = Fielders[(int)result.ThrowingWay[result.ThrowingWay.Count - 1]].GetComponent<UnityEngine.RectTransform>();
                    }
                    else
                    {
                        var fielder = GetFielderByHitDirection(result);
                        if (fielder != null)
                        {
                            pos = fielder.GetComponent<UnityEngine.RectTransform>();
                        }
                    }
                    break;
                case Cmd2Sub.HOMERUN:
                case Cmd2Sub.BB:
                case Cmd2Sub.SO:
                case Cmd2Sub.BUNT_SO:
                case Cmd2Sub.PB:
                    pos = TipHitterPos;
                    break;
                case Cmd2Sub.PITCH_OUT:
                case Cmd2Sub.STOLE_SUCCESS:
                case Cmd2Sub.STOLE_FAULT:
                    pos = Fielders[(int)result.ThrowingWay[result.ThrowingWay.Count - 1]].GetComponent<UnityEngine.RectTransform>();
                    break;
            }
            if(pos != null)
            {
                TipManager.ShowNewTip(Tip.TipID.TipBattle, tip, pos.position, FlyTipContainer);
            }
        }
        yield break;
    }

    /// <summary>
    /// Starts the leave-base animation for every runner marked IsLeaveBase, all in parallel, with
    /// each runner found by its starting position.
    /// </summary>
    private IEnumerator RunnerLeaveBase(Cmd2348Data data2348)
    {
        var call = new List<IEnumerator>();
        var leaveBaseRunners = data2348.RunningWay.Where(r => r.IsLeaveBase).Select(r => r.From);
        foreach (var rpos in leaveBaseRunners)
        {
            call.Add(Runners.First(r => r.Pos == rpos).GoLeave());
        }
        return CoroutineEx.ParallelRoutines(call.ToArray());
    }
}

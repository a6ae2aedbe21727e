/*
 * Shows a compact battle result for the Json passed as param[0]. ShowStage reads a hash from that
 * data, resets the info card, and picks a sound and an animator state based on whether a side
 * joined and who won. The player record is fetched only on request through RID12Request with that
 * hash, then cached in _recordData. ShowStage clears the cache, so each new result fetches again.
 * HideStage does nothing; the panel is closed through OnCancel.
 */
using static Common.Data.BattleDatas;
using Engine.Stage;
using Engine.Utility;
using System.Collections;
using UnityEngine;

/// <summary>
/// 簡化版收結面板
/// </summary>
public class BattleReduceResultPanel : BaseStage
{
    /// <summary>
    /// 結算主要資訊
    /// </summary>
    [HeavyDutyInspector.Comment("結算主要資訊", HeavyDutyInspector.CommentType.Info)]
    public BattleReduceResultInfo battleResultInfo;

    /// <summary>
    /// 球員數據
    /// </summary>
    [HeavyDutyInspector.Comment("球員記錄", HeavyDutyInspector.CommentType.Info)]
    public BattlePlayerRecord PlayerRecord;

    /// <summary>
    /// 結算獎勵
    /// </summary>
    [HeavyDutyInspector.Comment("結算獎勵", HeavyDutyInspector.CommentType.Info)]
    public BattleReduceResultReward battleResultReward;

    /// <summary>
    /// 內容
    /// </summary>
    [HeavyDutyInspector.Comment("內容", HeavyDutyInspector.CommentType.Info)]
    public GameObject Content;

    /// <summary>
    /// 勝利音效
    /// </summary>
    [HeavyDutyInspector.Comment("結算音效(玩家獲勝音效)", HeavyDutyInspector.CommentType.Info)]
    public AudioClip WinSound;

    /// <summary>
    /// 失敗音效
    /// </summary>
    [HeavyDutyInspector.Comment("玩家失敗音效", HeavyDutyInspector.CommentType.Info)]
    public AudioClip LoseSound;

    /// <summary>
    /// Key for the record request; taken from the battle data in each ShowStage.
    /// </summary>
    private string _hash;

    private Json _rawData;
    /// <summary>
    /// Cached record response. Null means it has not been fetched yet or the last request did not
    /// succeed.
    /// </summary>
    private Json _recordData;

    public override void AwakeStage()
    {
    }

    public void ShowResult(object[] param)
    {
    }

    public override IEnumerator ShowStage(SID fromSid, object[] param)
    {
        _rawData = param[0] as Json;
        // Reads "h" from the second element under BattleStage.BATTLE_TAG, so the payload must hold
        // at least two entries there.
        _hash = _rawData[BattleStage.BATTLE_TAG][1]["h"].StringValue;
        // Cleared so that ShowPlayerRecord requests the record for this battle rather than reusing
        // the previous one.
        _recordData = null;
        Content.SetActive(true);
        // The branches below read HasWhoJoin, IsWhoWin and IsHomeWin from battleResultInfo after
        // it has been reset with this data.
        battleResultInfo.ResetCard(_rawData);
        Animator anim = Content.GetComponent<Animator>();

        // There are three outcomes. A joined side plays either Win or Lose; otherwise the screen
        // shows HomeWin or AwayWin.
        if (battleResultInfo.HasWhoJoin)
        {
            if (battleResultInfo.IsWhoWin)
            {
                //獲勝畫面
                Engine.Audio.AudioManager.Play(WinSound, AudioKind.SOUND);
                anim.Play("BattleReduceResultPanel_Win");
            }
            else
            {
                //落敗畫面
                Engine.Audio.AudioManager.Play(LoseSound, AudioKind.SOUND);
                anim.Play("BattleReduceResultPanel_Lose");
            }
        }
        else
        {
            //勝率差距畫面
            Engine.Audio.AudioManager.Play(WinSound, AudioKind.SOUND);
            // In the home/away case WinSound plays whichever side won.
            if (battleResultInfo.IsHomeWin)
            {
                anim.Play("BattleReduceResultPanel_HomeWin");
            }
            else
            {
                anim.Play("BattleReduceResultPanel_AwayWin");
            }
        }

        yield return null;
    }

    public void ShowPlayerRecord()
    {
        StartCoroutine(RequirePlayerRecord());
    }

    private IEnumerator RequirePlayerRecord()
    {
        // A request is sent only when nothing is cached, so repeated taps after a success reuse
        // the stored record.
        if (_recordData == null)
        {
            RID12Request req = new RID12Request(_hash);
            yield return Engine.Net.NetManager.Send(req);

            // A null result ends here without a message and leaves the cache null, so the next tap
            // tries again.
            if (req.Result == null)
            {
                DebugEx.LogError("rid12 is NULL");
                yield break;
            }

            // A non-zero status shows a message and leaves the cache null. The check below then
            // skips showing the record.
            if (req.Status != 0)
            {
                Engine.Message.MessageManager.YesMessage("無法取得比賽內容");
            }
            else
            { 
                _recordData = req.Result; 
            }
        }

        // This is reached both right after a successful fetch and when the record was already
        // cached.
        if (_recordData != null)
        {
            PlayerRecord.Show(new PlayerRecordStruct(_recordData));
        }
    }


    public override void EndStage()
    {
    }

    public override IEnumerator HideStage()
    {
        //不使用關卡管理器來關閉這一個視窗 _  _ )"
        yield break;
    }

    /// <summary>
    /// Puts the info card back at local position (0, 56, 0) and makes the reward panel visible
    /// again.
    /// </summary>
    private void ResetPos()
    {
        //復歸位
        battleResultInfo.transform.localPosition = new Vector3(0f, 56f, 0f);
        battleResultReward.gameObject.SetActive(true);
    }

    public void OnBattle()
    {
        // Reopens the battle with the same raw data and the side stored in battleResultInfo.ByWho.
        BattleStage.Show(_rawData, battleResultInfo.ByWho);
    }

    public void OnCancel()
    {
        if (battleResultInfo.HasWhoJoin && battleResultInfo.IsWhoWin)
        {
            //因為勝利者會被多餘加入，必須回復
            CoroutineEx.StartCoroutine(StageManager.RemoveStageAndResotre(SID.BattleReduceResultPanel, new object[] { _rawData }));
        }
        else {
            CoroutineEx.StartCoroutine(StageManager.RemoveStage(SID.BattleReduceResultPanel));
        }
        
    }
}

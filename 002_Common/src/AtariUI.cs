using Engine;
using Engine.Utility;
using Engine.Audio;
using HeavyDutyInspector;
using System;
using System.Collections;
using System.Linq;
using DG.Tweening;
using TW = DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AtariUI : MonoBehaviour
{
#if AboutInspector
    [Comment("卡片資訊: [鐵,銅,銀,金]", CommentType.Info)]
#endif
    public ScoreItem[] CardItems;
#if AboutInspector
    [Comment("積分總計", CommentType.Info)]
#endif
    public Text TxTotalScore;
#if AboutInspector
    [Comment("可玩次數", CommentType.Info)]
#endif
    public Text TxTimes;

#if AboutInspector
    [Comment("寶箱數量: [鐵,銅,銀,金]", CommentType.Info)]
#endif
    public Text[] TxTreasureCounts;


#if AboutInspector
    [Comment("壘包寶箱配置", CommentType.Info)]
#endif
    public BagStruct Bags;
#if AboutInspector
    [Comment("事件盤面結構", CommentType.Info)]
#endif
    public EventStruct Event;
#if AboutInspector
    [Comment("事件盤面動畫結構", CommentType.Info)]
#endif
    public EffectStruct EventEffect;

#if AboutInspector
    [Comment("打擊鈕", CommentType.Info)]
#endif
    public ButtonEx2 BtnFight;
#if AboutInspector
    [Comment("三倍打擊鈕", CommentType.Info)]
#endif
    public ButtonEx2 BtnTripleFight;
#if AboutInspector
    [Comment("領取獎勵鈕", CommentType.Info)]
#endif
    public ButtonEx2 BtnGet;
#if AboutInspector
    [Comment("請打擊音效", CommentType.Info)]
#endif
    public AudioClip AtariSound;
#if AboutInspector
    [Comment("跑分音效", CommentType.Info)]
#endif
    public AudioClip RunSound;
#if AboutInspector
    [Comment("失敗音效", CommentType.Info)]
#endif
    public AudioClip FailSound;

#if AboutInspector
    [Comment("飛行文字容器", CommentType.Info)]
#endif
    public GameObject FlyTipContainer;

    static readonly int[] SCORE_CONST_ID = new int[] { 6503, 6502, 6501, 6500, };

    static readonly int[] FLY_TIP = new int[] { 201100, 201101, 201102, 201103, 201104, };

    [Serializable]
    public class ScoreItem
    {
#if AboutInspector
        [Comment("張數", CommentType.Info)]
#endif
        public Text TxCount;
#if AboutInspector
        [Comment("分數", CommentType.Info)]
#endif
        public Text TxScore;
    }

    [Serializable]
    public class BagStruct
    {
#if AboutInspector
        [Comment("壘包寶箱用圖檔: [鐵,銅,銀,金]", CommentType.Info)]
#endif
        public Sprite[] ImgBase;
#if AboutInspector
        [Comment("壘包寶箱配置: [一壘,二壘,三壘,本壘]", CommentType.Info)]
#endif
        public AtariBag[] Base;
    }

    [Serializable]
    public class EventStruct
    {
#if AboutInspector
        [Comment("事件用圖", CommentType.Info)]
#endif
        public Sprite[] ImgPoints;
#if AboutInspector
        [Comment("事件點", CommentType.Info)]
#endif
        public Image[] Points;
    }

    [Serializable]
    public class EffectStruct
    {
        public const int BASE_POINTS_COUNT = 7;
        public static readonly int[] BASE_POINT = new int[] { 14, 23, 32, 41 };
#if AboutInspector
        [Comment("動畫事件點", CommentType.Info)]
#endif
        public Image[] AnimationPoints;
#if AboutInspector
        [Comment("動畫-箭頭", CommentType.Info)]
#endif
        public GameObject EffectArrow;
#if AboutInspector
        [Comment("動畫-停止", CommentType.Info)]
#endif
        public GameObject EffectStop;
#if AboutInspector
        [Comment("動畫-出局", CommentType.Info)]
#endif
        public GameObject EffectOut;

#if AboutInspector
        [Comment("移動到下一個點的時間", CommentType.Info)]
#endif
        public float NextPointTime = 0.07f;
#if AboutInspector
        [Comment("淡入所需的時間", CommentType.Info)]
#endif
        public float AlphaTime = 0.8f;
    }

    public void RefreshUI(bool playAtariSound)
    {
        var StatusData = Common.Data.Datas.AtariData.StatusData;
        var sum = 0;
        for (int i = 0, max = StatusData.Cards.Length; i < max; i++)
        {
            var cardCount = StatusData.Cards[i];
            CardItems[i].TxCount.text = cardCount.ToString();
            var score = cardCount * Common.Settings.SBSettings.Const[SCORE_CONST_ID[i]].Value.IntValue;
            CardItems[i].TxScore.text = score.ToString();
            sum += score;
        }
        TxTotalScore.text = sum.ToString();

        var times = StatusData.Times;
        TxTimes.text = times.ToString();

        var CanGet = false;
        for (int i = 0, max = TxTreasureCounts.Length; i < max; i++)
        {
            var count = StatusData.Rewards[i];
            TxTreasureCounts[i].text = string.Format("x {0}", count);
            if (!CanGet)
                CanGet = count > 0;
        }

        for (int i = 0, max = Bags.Base.Length; i < max; i++)
        {
            var bag = (int)StatusData.Events.Bag[i] - 1;
            Bags.Base[i].PlayLight(false);
            Bags.Base[i].SetText(Bags.ImgBase[bag]);
        }

        Event.Points.ForEach(p => p.sprite = Event.ImgPoints[0]);
        foreach (var data in StatusData.Events.Frames)
        {
            Event.Points[data.Key].sprite = Event.ImgPoints[(int)data.Value];
        }

        BtnFight.interactable = times >= 1;
        BtnTripleFight.interactable = times >= 3;
        BtnGet.interactable = CanGet;

        if (playAtariSound && times >= 1)
        {
            AudioManager.PlaySound(AtariSound);
        }
        AllBuildStatus.AtariCanFight.Value = times >= 1;
    }

    public IEnumerator PlayHit(RID373Result hitResult)
    {
        var result = hitResult.Result;
        var resultPoint = result[0];
        AtariEvent resultStatus = (AtariEvent)result[1];
        AtariEvent nextStatus = (AtariEvent)result[2];
        DebugEx.Log("打擊結果:", resultPoint, resultStatus, nextStatus);
        var resultPointWithBasePoint = resultPoint + EffectStruct.BASE_POINTS_COUNT;
        var point = 0;
        yield return TW.DOTween.Sequence().Append
            (
                TW.DOVirtual.DelayedCall(EventEffect.NextPointTime, () =>
                {
                    for (int i = 0, max = Bags.Base.Length; i < max; i++)
                    {
                        if (point >= EffectStruct.BASE_POINT[i])
                        {
                            Bags.Base[i].PlayLight(true);
                        }
                        else
                            break;
                    }
                    EventEffect.AnimationPoints[point].DOFade(1f, EventEffect.AlphaTime).From();
                    if (point < 6 || point % 2 == 0)
                        AudioManager.PlaySound(RunSound);
                    point++;
                }, true).SetLoops(resultPointWithBasePoint)
            ).SetEase(TW.Ease.InOutCirc)
            .WaitForCompletion();
        AudioManager.PlaySound(RunSound);
        yield return new WaitForSeconds(0.35f);
        TipManager.ShowTip(Tip.TipID.TipBattle, Common.Settings.SBSettings.String[FLY_TIP[(int)resultStatus]].Msg, FlyTipContainer.transform.position, FlyTipContainer);

        GameObject ani = null;
        if (resultStatus == AtariEvent.Out)
        {
            ani = EventEffect.EffectOut;
            AudioManager.PlaySound(FailSound);
        }
        else
        {
            ani = EventEffect.EffectStop;
            AudioManagerEx.Play(AudioID.MapSpPoint);
        }

        Event.Points[resultPoint].transform.SetAsLastSibling();
        EventEffect.EffectArrow.transform.SetParent(Event.Points[resultPoint].transform);
        EventEffect.EffectArrow.transform.localPosition = Vector3.zero;
        EventEffect.EffectArrow.SetActive(true);
        ani.transform.SetParent(Event.Points[resultPoint].transform);
        ani.transform.localPosition = Vector3.zero;
        ani.SetActive(true);
        Event.Points[resultPoint].sprite = Event.ImgPoints[(int)nextStatus];

        if (resultStatus != AtariEvent.Out)
        {
            int toBase = resultPointWithBasePoint - 1;
            if (toBase >= EffectStruct.BASE_POINT[0])
            {
                yield return new WaitForSeconds(0.5f);
                {
                    for (int i = 0, max = Bags.Base.Length; i < max; i++)
                    {
                        if (toBase >= EffectStruct.BASE_POINT[i])
                        {
                            Bags.Base[i].PlayFly();
                        }
                        else
                            break;
                    }
                }
            }
        }

        var StatusData = Common.Data.Datas.AtariData.StatusData;
        if (resultStatus == AtariEvent.Upgrade)
        {
            for (int i = 0, max = StatusData.Events.Bag.Length; i < max; i++)
            {
                var bag = StatusData.Events.Bag[i];
                bag = bag + 1;
                if (bag > AtariTreasure.Gold)
                    bag = AtariTreasure.Gold;
                StatusData.Events.Bag[i] = bag;
                StartCoroutine(Bags.Base[i].PlayLvUp(Bags.ImgBase[(int)bag - 1]));
            }
        }
        StatusData.Rewards = hitResult.Rewards;
        switch (resultStatus)
        {
            case AtariEvent.Extra:
                StatusData.Times++;
                break;
        }
        if (hitResult.NextEvents != null)
            StatusData.Events = hitResult.NextEvents;
        else if (StatusData.Events.Frames.ContainsKey(resultPoint))
            StatusData.Events.Frames[resultPoint] = nextStatus;
        else
            StatusData.Events.Frames.Add(resultPoint, nextStatus);
        yield return new WaitForSeconds(1.5f);
    }
}

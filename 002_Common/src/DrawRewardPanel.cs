/*
 * Shows a drawn reward card without purchase buttons. ShowCard returns right after starting the
 * effects, so the panel waits in the base flow until OnCancel. The static Show opens one panel per
 * item, skipping VIP_MONTH items, and passes only the item array and ResourceItemType.NONE.
 */
using System.Collections;
using Engine;
using Engine.Stage;
using Engine.Utility;
using UnityEngine;
using static Common.Data.Datas;

public class DrawRewardPanel : DrawCardPanel
{
    protected override IEnumerator ShowCard()
    {
        _resourceItems[0].AddResourceBigCardObj(Cards[0]);

        Content.SetActive(true);
        if (_resourceItems[0].ResourceType == ResourceItemType.PLAYER_CARD)
        {
            Common.Players.PlayerBase player = (Common.Players.PlayerBase)_resourceItems[0];
            // Same rule as the single draw panel: only player cards above 4 stars rotate.
            if (player.Star > 4)
                animation.Play("Rotation");//播放特效
        }

        AudioManagerEx.Play(AudioID.BuyOne);//音效
        Content.animation.Play("Bounce");//彈跳動畫
        // There is no delay here, so the base flow starts waiting for cancel at once.
        yield break;
    }

    protected override IEnumerator RemovePanel()
    {
        return StageManager.RemoveStage(SID.DrawRewardPanel);
    }

    /// <summary>
    /// 顯示抽卡資訊視窗
    /// </summary>
    /// <param name="card">抽卡的資源(key=卡片類型, value=卡片碼)</param>
    /// <returns>協成回覆值</returns>
    public new static IEnumerator Show(IResourceItem card)
    {
        return Show(new IResourceItem[] { card });
    }

    /// <summary>
    /// 顯示抽卡資訊視窗
    /// </summary>
    /// <param name="cards">抽卡的資源列表(value=KeyValuePair資源Key=卡片類型, 資源Value=卡片碼)</param>
    /// <returns>協成回覆值</returns>
    public new static IEnumerator Show(IResourceItem[] cards)
    {
        // A null array opens nothing. Each remaining item is shown in turn, with the next panel
        // starting after the previous AddStage coroutine completes.
        if (cards == null)
            yield break;

        for (int i = 0; i < cards.Length; i++)
        {
            if (cards[i].ResourceType == ResourceItemType.VIP_MONTH)
                continue;

            yield return CoroutineEx.StartCoroutine(
                StageManager.AddStage(SID.DrawRewardPanel, new IResourceItem[] { cards[i] }, ResourceItemType.NONE));
        }
    }
}

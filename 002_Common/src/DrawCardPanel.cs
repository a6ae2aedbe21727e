/*
 * Base flow for panels that show drawn items. ShowStage stores the items and type from the params
 * and runs the subclass ShowCard. It then checks every frame until OnCancel sets _cancel, and
 * finally runs the subclass RemovePanel, so removal happens inside this coroutine rather than in
 * HideStage. Subclasses must override ShowCard and RemovePanel; the base versions throw
 * NotSupportedException. A long press on a card opens BigCardPanel over the player cards of the
 * current draw.
 */
using Engine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Common.Players;
using static Common.Data.Datas;

public abstract class DrawCardPanel : BaseStage
{
    /// <summary>
    /// 內容
    /// </summary>
    [HeavyDutyInspector.Comment("內容", HeavyDutyInspector.CommentType.Info)]
    public GameObject Content;

    /// <summary>
    /// 卡片
    /// </summary>
    [HeavyDutyInspector.Comment("卡片", HeavyDutyInspector.CommentType.Info)]
    public GameObject[] Cards;

    protected IResourceItem[] _resourceItems;
    protected ResourceItemType _resourceTyp;

    protected bool _cancel;

    public override void AwakeStage()
    {
        base.AwakeStage();
    }

    public override IEnumerator ShowStage(SID fromSid, object[] param)
    {
        _resourceItems = (IResourceItem[])param[0];
        _resourceTyp = (ResourceItemType)((int)param[1]);

        yield return CoroutineEx.StartCoroutine(ShowCard());

        // This loop keeps ShowStage alive until the user cancels, and only then is the panel
        // removed.
        do
        {
            yield return new WaitForEndOfFrame();
        } while (!_cancel);

        yield return CoroutineEx.StartCoroutine(RemovePanel());
    }

    public override void EndStage()
    {

    }

    public override IEnumerator HideStage()
    {
        yield break;
    }

    protected virtual IEnumerator ShowCard()
    {
        throw new System.NotSupportedException("[Error] the function ShowCard must be override.");
    }

    protected virtual IEnumerator RemovePanel()
    {
        throw new System.NotSupportedException("[Error] the function RemovePanel must be override.");
    }

    public virtual void OnCancel()
    {
        _cancel = true;
    }

    public void OnSendLongPressCardMessage(object[] param)
    {
        MinCard minCard = (MinCard)param[0];
        IList<string> playerList = new List<string>();
        // Only PLAYER_CARD items are collected, cast to PlayerDB for their ids. BigCardPanel
        // therefore pages through the drawn players only.
        for (int i = 0; i < _resourceItems.Length; i++)
        {
            ResourceItemType type = _resourceItems[i].ResourceType;
            if (type == ResourceItemType.PLAYER_CARD)
                playerList.Add(((Common.Players.PlayerDB)_resourceItems[i]).PlayerId);
        }

        // The pressed card's id must be in this list. Otherwise BigCardPanel logs a warning and
        // shows nothing new.
        CoroutineEx.StartCoroutine(BigCardPanel.ShowByPId(playerList, minCard.PlayerID, PlayerData.AllPlayers, true));
    }
}

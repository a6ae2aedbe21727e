/*
 * Shows one capture candidate from a Json array: index 0 is the player card id, index 1 the
 * capture probability and an optional index 2 an item icon. A cage overlay is toggled through
 * ShowCage, which init turns off. The card can be swapped with ResetCaptureCard or opened in the
 * big card panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using Common.Settings;
using Common.Players;
using Common.Players.Enums;
using Engine.Utility;

public class CaptureInfo : BaseObj<Json> {

    #region Field Out

    [HeavyDutyInspector.Comment("卡片資訊", HeavyDutyInspector.CommentType.Info)]
    public GameObject Card;

    [HeavyDutyInspector.Comment("道具資訊", HeavyDutyInspector.CommentType.Info)]
    public GameObject Item;

    [HeavyDutyInspector.Comment("鐵籠", HeavyDutyInspector.CommentType.Info)]
    public GameObject Cage;

    [HeavyDutyInspector.Comment("機率", HeavyDutyInspector.CommentType.Info)]
    public Text UIProbability;

    public bool ShowCage {
        set { Cage.SetActive(value); }
    }

    #endregion

    #region Call Back

    protected override void InitialCardInfo() {
        var cardResourceItem = new PlayerBase(_info[0].IntValue);
        cardResourceItem.AddResourceMediumCardObj(Card);
        UIProbability.text = SBSettings.String[17416].Msg.ExCombineString(_info[1].StringValue);
        // A probability under 50, e.g. 49, is shown in red; 50 and above keep the prefab colour.
        if (_info[1].IntValue < 50)
            UIProbability.color = Color.red;
        if (_info.ContainsKey(2)) {
            var resourceItem = Engine.Resource.ResourceManager.GetResoureItemFromServer(_info[2]);
            resourceItem.AddResourceIconObj(Item);
        } else {
            // Without an item, the whole entry is shifted to local position (0, -40, 0).
            transform.localPosition = new Vector3(0, -40, 0);
        }

        ShowCage = false;
    }
    public void ResetCaptureCard(PlayerBase playerData) {
        Card.GetComponentInChildren<SmallCard>().ResetCard(playerData);
    }

    public void ShowBigCard() {
        IList<PlayerBase> cardsInfo = new List<PlayerBase>();
        // Reads the card back from the SmallCard component, so it reflects any change made by
        // ResetCaptureCard.
        cardsInfo.Add(Card.GetComponentInChildren<SmallCard>().Info);
        CoroutineEx.StartCoroutine(BigCardPanel.ShowByPlayerBase(cardsInfo, cardsInfo[0]));
    }

    #endregion
}

/*
 * Shows the season ticket count, shows a tip with the change each time the count moves, and opens
 * the store to buy more tickets.
 */
using UnityEngine;
using Common.Chip;
using UnityEngine.UI;
using static Common.Data.Datas;
using DG.Tweening;

public class SeasonTicketInfoProvider : MonoBehaviour
{
    /// <summary>
    /// 持有群雄令數量
    /// </summary>
    [HeavyDutyInspector.Comment("持有群雄令數量", HeavyDutyInspector.CommentType.Info)]
    public Text TxTicketCount;

    #region Behaviour Methods

    void Start()
    {
        UserData.SeasonTicket.AddListener(this, (newValue, oldValue) =>
        {
            TxTicketCount.text = newValue.ToString();
            // A change from 5 to 8 shows a tip of 3. A change with the same value updates the text
            // only.
            var offset = newValue - oldValue;
            if (offset != 0)
            {
                TipManager.ShowResourceTip(offset, TxTicketCount, false, null);
            }
        });
    }

    void OnDestroy()
    {
        // Drops every listener registered with this component as owner.
        UserData.SeasonTicket.RemoveAllListeners(this);
    }

    #endregion

    #region Public Methods

    public void BuySeasonTicket()
    {
        CoroutineEx.StartCoroutine(SimpleMarket.ShowByStoreType(StoreType.ADD_SEASON_TICKET));
    }

    #endregion
}

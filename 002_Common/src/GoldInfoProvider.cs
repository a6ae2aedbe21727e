/*
 * Shows the player's gold. It waits for a gold refresh first, then updates on each GOLD user
 * event, and Shorten switches the label to the compact currency format.
 */
using UnityEngine;
using System.Collections;
using Common.Chip;
using UnityEngine.UI;
using Common.Data;
public class GoldInfoProvider : MonoBehaviour
{
    /// <summary>
    /// 持有元寶數
    /// </summary>
    [HeavyDutyInspector.Comment("持有元寶數", HeavyDutyInspector.CommentType.Info)]
    public Text GoldValue;
    /// <summary>
    /// 縮短顯示為x萬x千
    /// </summary>
    [HeavyDutyInspector.Comment("縮短顯示為x萬x千", HeavyDutyInspector.CommentType.Info)]
    public bool Shorten;
    
    IEnumerator Start()
    {
        // The first draw and the subscription happen only after RefreshGold finishes, so the label
        // keeps its prefab text until then and misses GOLD events sent before that.
        yield return StartCoroutine(Datas.UserData.RefreshGold());
        UpdateGold();
        Datas.UserData.UserEvent.AddCallback(UpdateUserData.Event.UpdateUserDataType.GOLD, UpdateGold);
    }

    void OnDestroy()
    {
        Datas.UserData.UserEvent.RemoveCallback(UpdateUserData.Event.UpdateUserDataType.GOLD, UpdateGold);
    }

    private void UpdateGold(object[] obj = null)
    {
        if (GoldValue != null)
        {
            int gold = Datas.UserData.Gold;
            GoldValue.text = Shorten ? gold.ExFormatCurrency() : gold.ToString();
        }
    }
}

/*
 * Shows the player's Money the same way gold is shown, but with no refresh: the value is drawn on
 * Start and again on each MONEY user event.
 */
using UnityEngine;
using Common.Chip;
using UnityEngine.UI;
using Common.Data;
public class MoneyInfoProvider : MonoBehaviour
{
    /// <summary>
    /// 持有銀兩數
    /// </summary>
    [HeavyDutyInspector.Comment("持有銀兩數", HeavyDutyInspector.CommentType.Info)]
    public Text MoneyValue;
    /// <summary>
    /// 縮短顯示為x萬x千
    /// </summary>
    [HeavyDutyInspector.Comment("縮短顯示為x萬x千", HeavyDutyInspector.CommentType.Info)]
    public bool Shorten;
    
    void Start()
    {
        UpdateMoney();
        Datas.UserData.UserEvent.AddCallback(UpdateUserData.Event.UpdateUserDataType.MONEY, UpdateMoney);
    }

    void OnDestroy()
    {
        Datas.UserData.UserEvent.RemoveCallback(UpdateUserData.Event.UpdateUserDataType.MONEY, UpdateMoney);
    }

    private void UpdateMoney(object[] obj = null)
    {
        if (MoneyValue != null)
        {
            int money = Datas.UserData.Money;
            // Shorten uses ExFormatCurrency; otherwise the plain integer is shown.
            MoneyValue.text = Shorten ? money.ExFormatCurrency() : money.ToString();
        }
    }
}

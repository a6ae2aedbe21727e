/*
 * Shows stamina, although the fields keep names from the level display. Level holds the stamina
 * number, ExpBar shows its share of the cap and Exp shows the remaining time text. The parts are
 * redrawn on STAMINA and STAMINA_EXTRA_TIME user events.
 */
using UnityEngine;
using Common.Chip;
using UnityEngine.UI;
using Common.Settings;
using Common.Data;

public class StaminaInfoProvider : MonoBehaviour
{
    /// <summary>
    /// 等級
    /// </summary>
    [HeavyDutyInspector.Comment("等級", HeavyDutyInspector.CommentType.Info)]
    public Text Level;
    /// <summary>
    /// 經驗值
    /// </summary>
    [HeavyDutyInspector.Comment("經驗值", HeavyDutyInspector.CommentType.Info)]
    public Text Exp;
    /// <summary>
    /// 經驗條
    /// </summary>
    [HeavyDutyInspector.Comment("經驗條", HeavyDutyInspector.CommentType.Info)]
    public Image ExpBar;

    #region private methods

    void Start()
    {
        UpdateStamina();
        UpdateStaminaDuration();
        Datas.UserData.UserEvent.AddCallback(UpdateUserData.Event.UpdateUserDataType.STAMINA, UpdateStamina);
        Datas.UserData.UserEvent.AddCallback(UpdateUserData.Event.UpdateUserDataType.STAMINA_EXTRA_TIME, UpdateStaminaDuration);
    }

    void OnDestroy()
    {
        Datas.UserData.UserEvent.RemoveCallback(UpdateUserData.Event.UpdateUserDataType.STAMINA, UpdateStamina);
        Datas.UserData.UserEvent.RemoveCallback(UpdateUserData.Event.UpdateUserDataType.STAMINA_EXTRA_TIME, UpdateStaminaDuration);
    }

    private void UpdateStamina(object[] obj= null)
    {
        int stamina = Datas.UserData.Stamina;
        if (Level != null)
        {
            Level.text = stamina.ToString();
        }

        if (ExpBar != null && Engine.Settings.SettingsManager.IsLoaded)
        {
            // The cap comes from SBSettings.Level[22] at the player's level. Stamina 30 with a cap
            // of 60 fills half the bar, and Unity clamps fillAmount, so stamina above the cap
            // shows a full bar.
            int currentExp = SBSettings.Level[22].Value(Datas.UserData.Level);
            ExpBar.fillAmount = (float)stamina / currentExp;
        } 
    }

    private void UpdateStaminaDuration(object[] obj = null)
    {
        if (Exp != null)
        {
            int duration = Datas.UserData.StaminaDuration;
            // A duration of zero or less shows an empty string, which clears the timer text.
            var min = duration>0? duration.ExFormatTimeMMSS():string.Empty;
            Exp.text = min.ToString();
        }
    }

    #endregion


}

/*
 * Shows the player's level, and shows progress toward the next level as a percentage and as a fill
 * bar; both are redrawn on LEVEL and FRAME user events. Progress compares the Frame value with two
 * thresholds taken from SBSettings.Level[21].
 */
using UnityEngine;
using Common.Chip;
using UnityEngine.UI;
using Common.Settings;
using Common.Data;

public class LevelInfoProvider : MonoBehaviour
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

    #region Behaviour Methods

    void Start()
    {
        UpdateLevel();
        UpdateExp();
        Datas.UserData.UserEvent.AddCallback(UpdateUserData.Event.UpdateUserDataType.LEVEL, UpdateLevel);
        Datas.UserData.UserEvent.AddCallback(UpdateUserData.Event.UpdateUserDataType.FRAME, UpdateExp);
    }

    void OnDestroy()
    {
        Datas.UserData.UserEvent.RemoveCallback(UpdateUserData.Event.UpdateUserDataType.LEVEL, UpdateLevel);
        Datas.UserData.UserEvent.RemoveCallback(UpdateUserData.Event.UpdateUserDataType.FRAME, UpdateExp);
    }

    #endregion

    #region Local Methods

    private void UpdateLevel(object[] obj = null)
    {
        if (Level != null)
        {
            Level.text = Datas.UserData.Level.ToString();
        }
    }

    private void UpdateExp(object[] obj = null)
    {
        // Skips the update until settings are loaded, since the thresholds come from them. It also
        // skips when neither output is assigned.
        if (!Engine.Settings.SettingsManager.IsLoaded
            || (Exp == null && ExpBar == null))
        {
            return;
        }

        int frame = Datas.UserData.Frame;
        int level = Datas.UserData.Level;

        // 計算Exp值
        int totalExp = SBSettings.Level[21].Value(level);
        int currentExp = SBSettings.Level[21].Value(level + 1);

        // 計算百分比, Fill值
        float fill = currentExp > 0 ? ((float)frame - (float)totalExp) / (currentExp - totalExp) : 1;

        if (Exp != null)
        {
            // fill*100 is formatted with two decimals, so 0.5 becomes "50.00" before it goes into
            // the template.
            Exp.text = @"{1}%".ExCombineString((fill * 100).ToString("0.00"));
        }
        if (ExpBar != null)
        {
            ExpBar.fillAmount = fill;
        }
    }

    #endregion

}

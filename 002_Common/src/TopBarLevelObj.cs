/*
 * Level widget. It shows the level label followed by the level number, plus progress toward the
 * next level as a percentage and a fill bar. It updates on LEVEL and FRAME user events between
 * Initial and Delect. Both updates wait until settings are loaded, because the label text and the
 * experience thresholds come from the settings tables.
 */
using UnityEngine;
using UnityEngine.UI;
using Common.Settings;
using static Common.Data.Datas;

using Engine.Settings;
using Engine.Utility;


using HeavyDutyInspector;

public class TopBarLevelObj : BaseTopBarObj
{
    public override TopBarObj Type { get { return TopBarObj.TopBarLevelObj; } }

    [HeavyDutyInspector.Comment("等級")]
    public Text Level;
    [HeavyDutyInspector.Comment("經驗值")]
    public Text Exp;
    [HeavyDutyInspector.Comment("經驗條")]
    public Image ExpBar;
    
    public override void Initial() {
        UserData.UserEvent.AddCallback<UpdateUserData.Event.UpdateUserDataType>(
            UpdateUserData.Event.UpdateUserDataType.LEVEL, UpdateLevel);
        UserData.UserEvent.AddCallback<UpdateUserData.Event.UpdateUserDataType>(
            UpdateUserData.Event.UpdateUserDataType.FRAME, UpdateExp);
    }

    public override void Delect() {
        UserData.UserEvent.RemoveCallback<UpdateUserData.Event.UpdateUserDataType>(
            UpdateUserData.Event.UpdateUserDataType.LEVEL, UpdateLevel);
        UserData.UserEvent.RemoveCallback<UpdateUserData.Event.UpdateUserDataType>(
            UpdateUserData.Event.UpdateUserDataType.FRAME, UpdateExp);
    }

    public override void ResetObj()
    {
        UpdateLevel();
        UpdateExp();
    }
    private void UpdateLevel(object[] obj = null)
    {
        if (SettingsManager.IsLoaded)
        {
            if (Level !=null)
            {
                Level.text = SBSettings.String[38].Msg + UserData.Level;               
            }
        }
    }

    private void UpdateExp(object[] obj = null)
    {
        if (!SettingsManager.IsLoaded || (Exp == null && ExpBar == null)) { return; }
        int experience = UserData.Frame;
        int level = UserData.Level;
        // Progress uses the values from table 21 for this level and the next one. For example,
        // thresholds of 100 and 300 with Frame at 250 give (250-100)/(300-100) = 0.75.
        int currentLevelExp = SBSettings.Level[21].Value(level);
        int nextLv = level + 1;
        int nextLevelExp = SBSettings.Level[21].Value(nextLv);
        
        float currentPercent = 1f;
        // A next threshold of 0 or less leaves progress at 1, which is a full bar.
        if (nextLevelExp > 0)
            currentPercent = ((float)experience - (float)currentLevelExp) / ((float)nextLevelExp - (float)currentLevelExp);
        if (Exp != null)
        {
            Exp.text = ("{1}%").ExCombineString((currentPercent * 100f).ToString("0.00"));         
        }
        if (ExpBar != null)
        {
            ExpBar.fillAmount = currentPercent;
        }

        if (obj != null)
        {
            // Only a call with exactly one element pops a resource tip at the Exp label, using
            // that element as the amount.
            if (obj.Length == 1)
            {
                if (Exp)
                {
                    TipManager.ShowResourceTip((int)obj[0], Exp.rectTransform.position, true, this.gameObject);
                }
            }
        }
    }
}

/*
 * Displays an energy readout made of a starting value, a pending addition, a total capped at a
 * maximum, the maximum itself and a fill bar. Initial and AddEnergy are the entry points. Each one
 * passes its numbers through the Set helpers, which write the text or fill amount and then show
 * the element. The Clear helpers only hide the elements. Every helper returns quietly when its UI
 * reference is unassigned, so any subset of these elements can be wired up.
 */
using UnityEngine;
using UnityEngine.UI;
using HeavyDutyInspector;

/// <summary>能量條</summary>
public class EnhanceEnergyBar : MonoBehaviour
{
    [Comment("初始量", CommentType.Info)]
    public Text UIInitialEnergy;
    [Comment("增加量", CommentType.Info)]
    public Text UIAddEnergy;
    [Comment("總增加量", CommentType.Info)]
    public Text UITotalEnergy;
    [Comment("最多可以增加的量", CommentType.Info)]
    public Text UIMaxAddEnergy;
    [Comment("能量條", CommentType.Info)]
    public Image UIEnergyBar;

    #region public method

    /// <summary>
    /// Sets up the display with nothing added yet: the total shows baseValue capped at maxValue and
    /// the bar shows baseValue / maxValue. The add label is left in whatever state it was in
    /// before.
    /// </summary>
    public void Initial(int playerValue, int baseValue, int maxValue)
    {
        SetInitialEnergy(playerValue, "{0}");
        SetMaxAddEnergy(maxValue, " / {0}");
        SetTotalEnergy(baseValue, 0, maxValue, "{0}");
        SetEnergyBar(baseValue, 0, maxValue);
    }
    
    /// <summary>
    /// Hides all five elements and leaves their text and fill untouched, so a later Set call shows
    /// the old values again until it overwrites them.
    /// </summary>
    public void Clear()
    {
        ClearInitialEnergy();
        ClearMaxAddEnergy();
        ClearAddEnergy();
        ClearTotalEnergy();
        ClearEnergyBar();
    }

    /// <summary>
    /// Refreshes every element for a pending addition. With addValue 0 the add label is hidden and
    /// the total returns to white, so calling this with 0 has the same effect as Initial.
    /// </summary>
    public void AddEnergy(int playerValue, int baseValue, int addValue, int maxValue)
    {
        SetInitialEnergy(playerValue, "{0}");
        if (addValue != 0)
        {
            SetAddEnergy(addValue, maxValue, "+{0}");
        }
        else
        {
            ClearAddEnergy();
        }
        SetMaxAddEnergy(maxValue, " / {0}");
        SetTotalEnergy(baseValue, addValue, maxValue, "{0}");
        SetEnergyBar(baseValue, addValue, maxValue);
    }

    #endregion

    #region private method

    /// <summary>
    /// Each Set helper writes its value through the format string and then activates the element,
    /// so it also undoes an earlier Clear.
    /// </summary>
    public void SetInitialEnergy(int num, string format = "{0}")
    {
        if (UIInitialEnergy == null) return;
        UIInitialEnergy.text = string.Format(format, num.ToString());
        UIInitialEnergy.gameObject.SetActive(true);
    }

    public void ClearInitialEnergy()
    {
        if (UIInitialEnergy == null) return;
        UIInitialEnergy.gameObject.SetActive(false);
    }

    public void SetMaxAddEnergy(int num, string format = "{0}")
    {
        if (UIMaxAddEnergy == null) return;
        UIMaxAddEnergy.text = string.Format(format, num.ToString());
        UIMaxAddEnergy.gameObject.SetActive(true);
    }

    public void ClearMaxAddEnergy()
    {
        if (UIMaxAddEnergy == null) return;
        UIMaxAddEnergy.gameObject.SetActive(false);
    }

    public void SetAddEnergy(int num, int maxValue, string format = "{0}")
    {
        if (UIAddEnergy == null) return;
        // Caps the displayed addition at maxValue. For example, num 80 with maxValue 60 shows
        // "+60".
        int addEnergy = num >= maxValue ? maxValue: num;
        UIAddEnergy.text = string.Format(format, addEnergy.ToString());
        UIAddEnergy.gameObject.SetActive(true);
    }

    public void ClearAddEnergy()
    {
        if (UIAddEnergy == null) return;
        UIAddEnergy.gameObject.SetActive(false);
    }

    public void SetTotalEnergy(int baseVaue, int addValue, int maxValue, string format = "{0}")
    {
        if (UITotalEnergy == null) return;
        // A nonzero addition tints the total with the colour built from RGB 0,255,160. Otherwise
        // the total is reset to white.
        if (addValue != 0)
        {
            UITotalEnergy.color = ColorEx.GetColorFromRGB(0, 255, 160);
        }
        else
        {
            UITotalEnergy.color = Color.white;
        }
        // For example, base 30, add 50 and max 60 gives a sum of 80, which is at least 60, so "60"
        // is shown. Base 30 and add 10 shows "40".
        int totalEnergy = baseVaue + addValue >= maxValue? maxValue: baseVaue + addValue;
        UITotalEnergy.text = string.Format(format, totalEnergy.ToString());
        UITotalEnergy.gameObject.SetActive(true);
    }

    public void ClearTotalEnergy()
    {
        if (UITotalEnergy == null) return;
        UITotalEnergy.gameObject.SetActive(false);
    }

    public void SetEnergyBar(int baseValue, int addValue, int maxValue)
    {
        if (UIEnergyBar == null) return;
        // maxValue is the divisor here, so callers need a positive maximum. The sum is not capped
        // in this method; Unity's Image clamps fillAmount to 0–1, so 80/60 draws a full bar.
        UIEnergyBar.fillAmount = (float)(baseValue + addValue) / (float)maxValue;
        UIEnergyBar.gameObject.SetActive(true);
    }

    public void ClearEnergyBar()
    {
        if (UIEnergyBar == null) return;
        UIEnergyBar.gameObject.SetActive(false);
    }
    #endregion
}

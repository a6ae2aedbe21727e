/*
 * Shared base for timed-energy widgets. It writes an "n / max" label and a fill bar, builds the
 * recovery tip text from fields that subclasses set in Initial, and opens the store page for the
 * subclass's EnergyType. _strID picks the tip's format string, _totalTime and _duration are the
 * times fed into it, and _itemID names an item used when no total time remains.
 */
using UnityEngine;
using UnityEngine.UI;
using Common.Settings;


using Engine.Settings;

using HeavyDutyInspector;
public abstract class TopBarEnergyObj : BaseTopBarObj
{
    [HeavyDutyInspector.Comment("能量數")]
    public Text EnergyNum;
    [HeavyDutyInspector.Comment("能量條")]
    public Image EnergyBar;
    protected int _duration;
    protected int _totalTime;

    protected int _strID;
    protected int _itemID;

    protected virtual StoreType EnergyType { get { throw new System.NotImplementedException("繼承TopBarEnergyObj必須覆寫EnergyType"); } }

    protected void SetEnergyNum(int newNum, int maxNum)
    {
        if (EnergyNum == null) { return; }
        EnergyNum.text = string.Format("{0} / {1}", newNum, maxNum);

        // The label turns reddish when the current value exceeds the cap, for example 12 / 10. An
        // equal or lower value stays white.
        if (maxNum >= newNum)
        {
            EnergyNum.color = Color.white;
        }
        else
        {
            EnergyNum.color = ColorEx.GetColorFromRGB(255, 145, 145);
        }
    }

    protected void SetEnergyBar(int newNum, int maxNum)
    {
        if (EnergyBar == null) { return; }

        // Skipped until settings are loaded. The fill is the current value divided by the maximum,
        // so 3 of 10 gives 0.3.
        if (SettingsManager.IsLoaded)
        {
            EnergyBar.fillAmount = (float)newNum / (float)maxNum;
        }
    }

    protected void ShowResourceTip(int num, GameObject target = null)
    {
        TipManager.ShowResourceTip(num, EnergyNum.rectTransform.position, true, target);
    }

    #region Tip

    /// <summary>
    /// 顯示回復時間
    /// </summary>
    public virtual void ShowDurationTip()
    {
        TipManager.ShowTip(Tip.TipID.ItemTip, TipStr, getPosition);
    }

    private Vector3 getPosition
    {
        get
        {
            return new Vector3(EnergyNum.rectTransform.position.x,
                                EnergyNum.rectTransform.position.y - 150f,
                                0);
        }
    }

    protected string TipStr
    {
        get
        {
            // Chooses the text. With total time left, format string _strID receives the total time
            // via ExFormatTimeHHMMSS and _duration via ExFormatTimeMMSS. Otherwise, if an item is
            // set, it receives the item's name wrapped by string 2110, passed twice. Otherwise the
            // text is empty.
            if (_totalTime > 0)
                return SBSettings.String[_strID].Msg.ExCombineString(
                    _totalTime.ExFormatTimeHHMMSS(),
                    _duration.ExFormatTimeMMSS());
            if (_itemID != 0)
            {
                string itemName = SBSettings.String[2110].Msg.ExCombineString(SBSettings.Basic[_itemID].Name);
                return SBSettings.String[_strID].Msg.ExCombineString(itemName, itemName);
            }

            return string.Empty;
        }
    }

    /// <summary>
    /// 隱藏回復時間
    /// </summary>
    public void HideDurationTip()
    {
    }

    public void OnBuy()
    {
        CoroutineEx.StartCoroutine(SimpleMarket.ShowByStoreType(EnergyType));
    }

    #endregion
}

/*
 * Keeps a label showing the season entry count against its limit while the object is enabled, by
 * listening to the entry count value and removing this object's listeners on disable.
 */
using static Common.Data.Datas;
using Engine;
using UnityEngine;
using UI = UnityEngine.UI;

/// <summary>
/// 季賽報名人數資訊
/// </summary>
public class SeasonEntryCountInfo : MonoBehaviour
{
    #region Inspector

    public UI.Text TxEntryCount;

    #endregion

    public static bool ShowEffect = false;

    #region Unity Events

    void OnEnable()
    {
        SeasonData.Base.EntryCount.AddListener(this, (newValue, oldValue) =>
        {
            TxEntryCount.text = "{1} / {2}".ExCombineString(newValue, SeasonData.Base.EntryCountLimit);

            // Only an increase pops a resource tip (for example, 10 to 13 gives 3), and only while
            // the static ShowEffect is on, which is shared by every instance.
            int add = newValue - oldValue;

            if (add > 0 && ShowEffect)
            {
                TipManager.ShowResourceTip(add, TxEntryCount);
            }
        });
    }
    void OnDisable()
    {
        SeasonData.Base.EntryCount.RemoveAllListeners(this);
    }

    #endregion
}

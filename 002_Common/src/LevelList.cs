/*
 * Base card for a level row: it sets the state icon and reports a selection up the hierarchy.
 */
using UnityEngine;
using UnityEngine.UI;
using Common.Settings;
using Common.Players;
using HeavyDutyInspector;

    public class LevelList : BaseObj<WarLevelStruct>
{
    [Comment("狀態(0還未收復 1全制霸 2上鎖)", CommentType.Info)]
    public Image UIState;
    public Sprite[] UIStateSource;
    [Comment("按鈕", CommentType.Info)]
    public Toggle UIToggle;

    protected override void InitialCardInfo()
    {
        // The State enum value is used directly as an index, so UIStateSource must follow the enum
        // order.
        SetImageSprite(UIState, UIStateSource[(int)_info.State]);
    }

    public void BindToggleGroup(ToggleGroup toggleGroup)
    { 
        UIToggle.group = toggleGroup;
    }


    /// <summary>
    /// Sends only when the toggle is on, data is bound and Time is non-zero. The level data goes
    /// inside an object array, and a missing receiver is not an error.
    /// </summary>
    public void OnSendSelectLevel()
    {
        if (UIToggle.isOn && _info != null && _info.Time != 0)
        {
            SendMessageUpwards("OnSendSelectLevelMessage", new object[] { _info }, SendMessageOptions.DontRequireReceiver);
        }
    }
}

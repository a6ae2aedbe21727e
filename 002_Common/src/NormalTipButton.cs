/*
 * A button that, when clicked, shows a normal tip at its own position, taking the text from the
 * string table when TipId is set.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Common.Settings;
using Engine.Settings;

public class NormalTipButton : Button
{
    [HeavyDutyInspector.Comment("TipId(對應string表)", HeavyDutyInspector.CommentType.Info)]
    public int TipId;
    [HeavyDutyInspector.Comment("Tip字串", HeavyDutyInspector.CommentType.Info)]
    public string TipString;

    protected override void OnEnable()
    {
        base.OnEnable();
        // The listener is added on enable and removed on disable, so enabling the button again
        // does not register ShowTip twice.
        this.onClick.AddListener(ShowTip);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        this.onClick.RemoveListener(ShowTip);
    }

    protected virtual void ShowTip()
    {
        // A positive TipId overwrites TipString with the table entry, but only once settings are
        // loaded; otherwise the inspector string is used as is, and an empty one shows nothing.
        if (TipId > 0 && SettingsManager.IsLoaded)
            TipString = SBSettings.String[TipId].Msg;

        if (!string.IsNullOrEmpty(TipString))
            TipManager.ShowTip(Tip.TipID.NormalTip, TipString, this.transform.position, null);
    }
}

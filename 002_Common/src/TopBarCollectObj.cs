/*
 * Top-bar widget that shows the player's DgScore in DgScoreValue and refreshes whenever the
 * DG_SCORE user event fires between Initial and Delect. A callback that carries arguments also
 * pops a resource tip, using the first argument as the amount. showCollectTip shows a fixed text
 * tip below and to the left of the widget.
 */
using UnityEngine;
using UnityEngine.UI;
using Common.Settings;
using static Common.Data.Datas;

using Engine.Utility;


using HeavyDutyInspector;
public class TopBarCollectObj : BaseTopBarObj
{
    public override TopBarObj Type { get { return TopBarObj.TopBarCollectObj; } }

    [HeavyDutyInspector.Comment("持有集賢令")]
    public Text DgScoreValue;

    public override void Initial() {
        UserData.UserEvent.AddCallback<UpdateUserData.Event.UpdateUserDataType>(
            UpdateUserData.Event.UpdateUserDataType.DG_SCORE, OnReset);
    }

    public override void Delect() {
        UserData.UserEvent.RemoveCallback<UpdateUserData.Event.UpdateUserDataType>(
            UpdateUserData.Event.UpdateUserDataType.DG_SCORE, OnReset);
    }

    public override void ResetObj() {
        OnReset(null);
    }

    /// <summary>
    /// ResetObj passes null, so only event callbacks with at least one argument show the change
    /// tip.
    /// </summary>
    public void OnReset(object[] param = null) {
        if (DgScoreValue != null) {
            DgScoreValue.text = UserData.DgScore.ToString();

            if (param != null && param.Length > 0)
                TipManager.ShowResourceTip((int)param[0], DgScoreValue, true, this.gameObject);
        }
    }

    #region 集賢令點擊

    public void showCollectTip() {
        // The offsets are applied to this widget's world position.
        Vector3 tipPosition = new Vector3(this.transform.position.x - 190f,
                                            this.transform.position.y - 177f,
                                            0);
        TipManager.ShowTip(Tip.TipID.NormalTip,
            SBSettings.String[2101].Msg, tipPosition);
    }
    #endregion
}

/*
 * Base display for one team: its name, the captain's portrait and the stored team id.
 * WatchTeamInfo uses that id to open the team info screen through EliteController.ShowTeamInfo.
 * Clear empties everything, so clicking a cleared head does nothing.
 */
using static Common.Data.Datas;
using Common.Players;
using Common.Players.Enums;
using UnityEngine;
using UnityEngine.UI;

public class EliteHead : MonoBehaviour
{
    [HeavyDutyInspector.Comment("隊長頭像", HeavyDutyInspector.CommentType.Info)]
    public RawImage ImgCaptain;
    [HeavyDutyInspector.Comment("隊名", HeavyDutyInspector.CommentType.Info)]
    public Text TxName;

    /// <summary>
    /// Null after Clear; WatchTeamInfo ignores a null or empty id.
    /// </summary>
    protected string _teamId;

    /// <summary>
    /// 清除頭像資訊
    /// </summary>
    public virtual void Clear() {
        TxName.text = string.Empty;
        ImgCaptain.gameObject.SetActive(false);
        _teamId = null;
    }

    /// <summary>
    /// 設定頭像資訊資料
    /// </summary>
    /// <param name="team">隊伍資料</param>
    public virtual void SetData(SeasonTeamStruct team, PlayerImageSize imageSize) {
        _teamId = team.Id;
        TxName.text = team.Name;

        // With a CaptainId of 0 or less the portrait is not activated and is left as it was, so
        // Clear beforehand keeps it hidden.
        if (team.CaptainId > 0) { //隊長
            var playerData = new PlayerBase(team.CaptainId);
            ImgCaptain.gameObject.SetActive(true);
            // The image size comes from the caller, so subclasses and pages can use different
            // portrait sizes.
            playerData.AddPlayerImage(imageSize, ImgCaptain);
        }

    }

    /// <summary>
    /// 觀看隊伍資訊
    /// </summary>
    public void WatchTeamInfo() {

        if (string.IsNullOrEmpty(_teamId))
        {
            return;
        }

        // Started on this component, so the coroutine stops if this object is destroyed or
        // deactivated.
        StartCoroutine(EliteController.ShowTeamInfo(_teamId));
    }
}

/*
 * Extends EliteHead with a coloured frame sprite and a win/lose result icon. SetData passes the
 * name and captain to the base class and then sets the frame. The result icon appears only after
 * SetResultFlag and is hidden again by Clear, so SetData on its own leaves the icon as it was.
 */
using static Common.Data.Datas;
using Common.Players.Enums;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 菁英盃隊伍顯示元件
/// </summary>
public class EliteEntryGroupHead : EliteHead {

    [HeavyDutyInspector.Comment("外框圖示", HeavyDutyInspector.CommentType.Info)]
    public Image ImgFrame;
    [HeavyDutyInspector.Comment("結果圖示", HeavyDutyInspector.CommentType.Info)]
    public Image ImgResult;

    /// <summary>
    /// 設定資料
    /// </summary>
    /// <param name="team">隊伍結構</param>
    /// <param name="frame">外框顏色圖</param>
    public void SetData(SeasonTeamStruct team, PlayerImageSize imageSize, Sprite frame)
    {
        base.SetData(team, imageSize);
        // The frame sprite is set every time, in addition to the base data.
        ImgFrame.sprite = frame;

    }

    /// <summary>
    /// 顯示輸贏 icon
    /// </summary>
    public void SetResultFlag(Sprite resultFlag) {
        ImgResult.sprite = resultFlag;
        ImgResult.gameObject.SetActive(true);
    }

    /// <summary>
    /// 清除頭像
    /// </summary>
    public override void Clear()
    {
        // The base class clears the name, the captain image and the team id; this override also
        // hides the result icon.
        base.Clear();
        ImgResult.gameObject.SetActive(false);
    }


}

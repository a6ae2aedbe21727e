/*
 * Shows section progress three ways: a "step / max" label, a filled bar, and a small figure placed
 * at the bar's filled edge. Init snaps all three to a step at once. Tween animates the fill and
 * the figure over MoveTime with HOTween and plays a sound.
 */
using UnityEngine;
using UnityEngine.UI;
using HOTween = Holoville.HOTween.HOTween;
using Engine.Utility;
using Common.Data;
using HeavyDutyInspector;

public class DoorActionBar : MonoBehaviour
{
    #region inspector

    [Comment("目前step", CommentType.Info)]
    public Text TxStep;

    [Comment("step比例圖", CommentType.Info)]
    public Image ImageStep;

    [Comment("小人物", CommentType.Info)]
    public RectTransform Boy;

    #endregion

    #region filed

    /// <summary>
    /// 目前小節step資料
    /// </summary>
    private DoorNewData.SectionStruct _sectionData;

    [Comment("動畫時間", CommentType.Info)]
    public float MoveTime = 0.5f;

    #endregion

    public void Init(int step)
    {
        TxStep.text = "{1} / {2}".ExCombineString(step, DoorNewData.MAX_STEP_COUNT);
        // The fill fraction is the step out of 15, so step 6 gives 0.4.
        ImageStep.fillAmount = step / 15f;

        // The figure's x equals the bar width times the fill, so a 300-wide bar at 0.4 puts it at
        // 120.
        float width = ImageStep.rectTransform.sizeDelta.x * ImageStep.fillAmount;

        Vector2 pos = Boy.anchoredPosition;
        pos.x = width;
        Boy.anchoredPosition = pos;
    }

    public void Tween(int step)
    {
        TxStep.text = "{1} / {2}".ExCombineString(step, DoorNewData.MAX_STEP_COUNT);
        float rate = step / 15f;

        Vector2 pos = Boy.anchoredPosition;
        // The target x comes from the target rate rather than the current fill, so the figure and
        // the fill finish their tweens at the same point.
        pos.x = ImageStep.rectTransform.sizeDelta.x * rate;

        HOTween.To(ImageStep, MoveTime, "fillAmount", rate);
        HOTween.To(Boy, MoveTime, "anchoredPosition", pos);

        // 播放音效
        AudioManagerEx.Play(AudioID.MovePic2);
    }
}

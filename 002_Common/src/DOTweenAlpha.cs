/*
 * Starts a looping alpha fade on every active UI Image on this object and its children when Start
 * runs, using the inspector fields below.
 */
using UnityEngine;
using HeavyDutyInspector;
using DG.Tweening;
using UnityEngine.UI;

public class DOTweenAlpha : MonoBehaviour
{
    [Comment("結束的Alpha值", CommentType.Info)]
    [Range(0, 1)]
    public float EndAlphaValue;
    [Comment("循環次數 (-1代表無限次)", CommentType.Info)]
    public int loopCount = -1;
    [Comment("每循環一次時間", CommentType.Info)]
    public float duration = 0.5f;
    [Comment("循環方式", CommentType.Info)]
    public DG.Tweening.LoopType loopType = DG.Tweening.LoopType.Yoyo;

    void Start()
    {
        var allImage = this.transform.GetComponentsInChildren<Image>();

        foreach (var image in allImage)
        {
            // With the defaults (-1 loops, Yoyo), each image's alpha swings endlessly between its
            // starting alpha and EndAlphaValue.
            image.DOFade(EndAlphaValue, duration).SetLoops(loopCount, loopType);
        }
    }
}

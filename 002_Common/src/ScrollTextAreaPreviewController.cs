/*
 * Fades a preview text in on its canvas group and hides it again after PreivewTime seconds, or at
 * once on a click. ShowPreview sets the text, tweens alpha to 1 and restarts the single hide
 * coroutine; HidePreview stops that coroutine and tweens alpha to 0.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections;

public class ScrollTextAreaPreviewController : MonoBehaviour, IPointerClickHandler
{
    public CanvasGroup CanvasGroup;

    public Text PreviewText;

    [HeavyDutyInspector.Comment("預覽顯示時間", HeavyDutyInspector.CommentType.Info)]
    public float PreivewTime = 1.5f;

    private WaitForSeconds _wait;

    private void Awake()
    {
        // Built once here, so later changes to PreivewTime have no effect.
        _wait = new WaitForSeconds(PreivewTime);
    }

    private void OnDestroy()
    {
        CanvasGroup.ExStopTweenAlpha();
        StopAllCoroutines();

        _wait = null;
    }

    public void ShowPreview(string text)
    {
        PreviewText.text = text;
	    CanvasGroup.ExTweenAlpha(1f);
        StopAllCoroutines();
        StartCoroutine(DelayHide());
    }

    public void HidePreview()
    {
        StopAllCoroutines();
        CanvasGroup.ExTweenAlpha(0f);
    }

    private IEnumerator DelayHide()
    {
        yield return _wait;
        CanvasGroup.ExTweenAlpha(0f);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        HidePreview();
    }
}

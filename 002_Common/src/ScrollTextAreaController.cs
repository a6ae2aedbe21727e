using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A text area that text is added to line by line, the newest line last. Each added line also
/// shows for a while in the preview, when the area has one.
/// </summary>
public class ScrollTextAreaController : MonoBehaviour
{
    [HeavyDutyInspector.Comment("文字", HeavyDutyInspector.CommentType.Info)]
    public Text TextArea;

    [HeavyDutyInspector.Comment("預覽", HeavyDutyInspector.CommentType.Info)]
    public ScrollTextAreaPreviewController Preview;

    public void ClearText()
    {
        TextArea.text = string.Empty;
    }

    public void AddLineText(string text)
    {
        TextArea.text = string.IsNullOrEmpty(TextArea.text) ? text : TextArea.text + "\n" + text;
        if (Preview != null)
        {
            Preview.ShowPreview(text);
        }
    }
}

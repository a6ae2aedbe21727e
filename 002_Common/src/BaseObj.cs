/*
 * Generic base for UI behaviours that display one record of type T. ResetCard stores the record
 * before calling the InitialCardInfo hook, and Clear resets it to default(T) before calling
 * ClearCardInfo, so subclasses can read _info inside either hook. The protected helpers return
 * quietly when given a null element, so subclasses can bind optional UI fields without their own
 * guards.
 */
using System.Collections;

using Engine.Datas;

using UnityEngine;
using UnityEngine.UI;

public abstract class BaseObj<T> : MonoBehaviour
{
    protected BaseObj()
        : base()
    { }

    protected T _info = default(T);
    public T Info { get { return _info; } }

    public void ResetCard(T Info)
    {
        _info = Info;
        InitialCardInfo();
    }

    protected virtual void InitialCardInfo()
    { }

    public void Clear()
    {
        _info = default(T);
        ClearCardInfo();
    }

    protected virtual void ClearCardInfo()
    { }

    /// <summary>
    /// A null sprite hides the image instead of leaving the old sprite showing. A real sprite is
    /// shown and, unless isNativeSize is false, resized to its native size.
    /// </summary>
    protected void SetImageSprite(Image image, Sprite sprite, bool isNativeSize = true)
    {
        if (null == image)
        {
            return;
        }

        if (null != sprite)
        {
            image.sprite = sprite;
            if (isNativeSize)
            {
                image.SetNativeSize();      //使用原始圖片尺寸
            }
            image.gameObject.SetActive(true);
        }
        else
        {
            image.gameObject.SetActive(false);
        }
    }

    protected void SetTextContent(Text text, string content)
    {
        if (null == text)
        {
            return;
        }

        text.text = content;
        text.gameObject.SetActive(true);
    }

    protected void SetTextColor(Text text, Color color)
    {
        if (null == text)
        {
            return;
        }

        text.color = color;
    }

    protected void ShowUI(MaskableGraphic ui)
    {
        if (null == ui)
        {
            return;
        }
        ui.gameObject.SetActive(true);
    }

    protected void ClearUI(MaskableGraphic ui)
    {
        if (null == ui)
        {
            return;
        }
        ui.gameObject.SetActive(false);
    }

    /// <summary>
    /// Although it is a coroutine, it never waits: loading is handed to ExSetTexture with the url,
    /// version and WeakSave, so the routine ends in one step.
    /// </summary>
    public IEnumerator RequestTexture(RawImage image, string url, int ver = 1)
    {
        if (null == image)
        {
            yield break;
        }

        // 呼叫下載材質的方法
        image.ExSetTexture(url, ver, StorageType.WeakSave);
    }

    public void ClearTexture(RawImage image)
    {
        if (null == image)
        {
            return;
        }

        // 從RawImage上移除掉材質
        image.texture = null;
        // Disabling the RawImage stops it from drawing a blank rectangle once its texture is gone.
        image.enabled = false;
    }
}

using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using Engine;
using Engine.Datas;
/// <summary>
/// 基本UI
/// </summary>
public abstract class BaseUI : MonoBehaviour
{
    protected BaseUI()
    {
    }

    /// <summary>
    /// 設定圖片
    /// </summary>
    /// <param name="image"></param>
    /// <param name="sprite"></param>
    protected void SetImageSprite(UnityEngine.UI.Image image, UnityEngine.Sprite sprite, bool isNativeSize = true)
    {
        image.ExSetSprite(sprite,isNativeSize);
    }

    /// <summary>
    /// 設定文字
    /// </summary>
    /// <param name="text"></param>
    /// <param name="content"></param>
    protected void SetTextContent(Text text, string content)
    {
        // A null Text is skipped; otherwise the text is also made active, so setting content
        // always shows it.
        if(text == null)
        {
            return;
        }
        text.text = content;
        text.gameObject.SetActive(true);
    }

    protected void SetTextColor(Text text,Color color)
    {
        if(text == null)
        {
            return;
        }
        text.color = color;
    }
    /// <summary>
    /// 顯示物件
    /// </summary>
    /// <param name="obj"></param>
    protected void ShowObj(UnityEngine.UI.MaskableGraphic obj)
    {
        if(obj == null)
        {
            return;
        }
        obj.gameObject.SetActive(true);
    }

    /// <summary>
    /// 隱藏物件
    /// </summary>
    /// <param name="obj"></param>
    protected void ClearObj(UnityEngine.UI.MaskableGraphic obj)
    {
        if (obj == null)
        {
            return;
        }
        obj.gameObject.SetActive(false);
    }



    /// <summary>
    /// 要求遠端資源
    /// </summary>
    /// <param name="image"></param>
    /// <param name="url"></param>
    /// <returns></returns>
    public IEnumerator RequestTexture(RawImage image, string url, int ver = 1)
    {
        if (image == null) { yield break; }

        // Starts the texture request and returns at once; this coroutine does not wait for the
        // texture to arrive.
        image.ExSetTexture(url,ver,StorageType.WeakSave);
    }

    /// <summary>
    /// 清空貼圖
    /// </summary>
    /// <param name="image"></param>
    /// <returns></returns>
    public void ClearTexture(RawImage image)
    {
        if(image == null) { return; }
        // The image is disabled as well, so an empty RawImage does not render as a blank
        // rectangle.
        image.texture = null;
        image.enabled = false;
    }
}

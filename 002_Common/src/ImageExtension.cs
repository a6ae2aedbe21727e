/*
 * Assigns a sprite to an Image and can resize it to native size. A null sprite hides the Image
 * instead of clearing its sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public static class ImageExtension
{
	/// <summary>
	/// Image設定圖片
	/// </summary>
	public static void ExSetSprite(this Image image, Sprite sprite, bool isNativeSize = true)
	{
		if (image == null)
			return;

		if (sprite != null)
		{
			image.sprite = sprite;

			if (isNativeSize)
				image.SetNativeSize();

			image.enabled = true;
		}
		else
		{
			image.enabled = false;
		}
	}
}

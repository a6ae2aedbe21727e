/*
 * On Awake, enlarges an orthographic camera's size when the screen is narrower than the design
 * aspect, so the full GameWidth stays visible.
 */
using UnityEngine;

public class AutoRectifyScreen : MonoBehaviour
{
	public float GameWidth;
	public float GameHeight;

	void Awake()
	{
		if (GameWidth > 0 && GameHeight > 0)
		{
			DebugEx.Log("orthographicSize ", this.camera.orthographicSize);
			DebugEx.Log("屏幕寬 ", this.camera.pixelWidth);
			DebugEx.Log("屏幕高 ", this.camera.pixelHeight);
			var screenScaleRate = GameHeight / this.camera.pixelHeight; //螢幕縮放比例(以高為準)
			DebugEx.Log("屏幕縮放比例(以高為準) ", screenScaleRate);
			var gameWidthRange = screenScaleRate * this.camera.pixelWidth; //電腦螢幕寬能涵蓋的範圍
			DebugEx.Log("寬度範圍 ", gameWidthRange);

			if (gameWidthRange < GameWidth)
			{
				DebugEx.LogWarning("圖會被咖到!!調適開始~~");

				// Example: a 1280x720 design on a 720x720 screen gives a width range of 720, so
				// the size grows by 1280/720, about 1.78.
				var cameraAdjustSize = GameWidth / gameWidthRange; //可是因為寬比較大要縮小
				this.camera.orthographicSize *= cameraAdjustSize;
			}
		}
	}
}

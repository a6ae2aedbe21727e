/*
 * Converts between a RectTransform's anchoredPosition and sizeDelta and left, right, top and
 * bottom offsets; the setter exactly inverts the getter. For example, x 10 and width 100 give left
 * 10 and right -110, and setting those restores width 100.
 */
using UnityEngine;

public static class RectTransformExtension
{
	public static AnchorPosition ExGetAnchorPosition(this RectTransform trans)
	{
		var left = trans.anchoredPosition.x;
		var top = -trans.anchoredPosition.y;
		var right = -(trans.sizeDelta.x + trans.anchoredPosition.x);
		var bottom = trans.anchoredPosition.y - trans.sizeDelta.y;

		return new AnchorPosition(left, right, top, bottom);
	}

	public static void ExSetAnchorPosition(this RectTransform trans, AnchorPosition pos)
	{
		var anchoredPosition = new Vector2(pos.Left, -pos.Top);
		var sizeDelta = new Vector2(-pos.Left - pos.Right, -pos.Top - pos.Bottom);

		trans.anchoredPosition = anchoredPosition;
		trans.sizeDelta = sizeDelta;
	}
}

/*
 * Holds four float edge values, left, right, top and bottom, in a serializable struct that Unity
 * can store, with a ToString that prints all four.
 */
using UnityEngine;
using System;

/// <summary>
/// 錨點位置
/// </summary>
[Serializable]
public struct AnchorPosition
{
	public float Left;

	public float Right;
	
	public float Top;

	public float Bottom;

	public AnchorPosition(float left, float right, float top, float bottom)
	{
		Left = left;
		Right = right;
		Top = top;
		Bottom = bottom;
	}

	public override string ToString()
	{
		return "{ Left: " + Left + ", Right: " + Right + ", Top: " + Top + ", Bottom: " + Bottom + " }";
	}
}

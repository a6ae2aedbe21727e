// Stand-in for the HeavyDutyInspector editor plug-in: its inspector attributes, which only label fields in the editor.
using System;

namespace HeavyDutyInspector
{
	public enum CommentType
	{
		None,
		Info,
		Warning,
		Error,
	}

	public enum ColorEnum
	{
		Black,
		White,
		Green,
	}

	public enum Style
	{
		Box,
	}

	public enum Alignment
	{
		Left,
	}

	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class CommentAttribute : Attribute
	{
		public CommentType type;
		public int order;

		public CommentAttribute(string comment, CommentType messageType = CommentType.None, int order = 0)
		{
			type = messageType;
			this.order = order;
		}
	}

	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class BackgroundAttribute : Attribute
	{
		public BackgroundAttribute(ColorEnum color)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class ComplexHeaderAttribute : Attribute
	{
		public ComplexHeaderAttribute(string text, Style style, Alignment textAlignment = Alignment.Left, ColorEnum textColor = ColorEnum.White, ColorEnum backgroundColor = ColorEnum.Black)
		{
		}
	}
}

/// <summary>
/// Sets a field through its property when the inspector changes it; the scripts name it without
/// a namespace.
/// </summary>
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
public class SetPropertyAttribute : Attribute
{
	public SetPropertyAttribute(string name)
	{
	}
}

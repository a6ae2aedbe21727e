#region Header
/**
 * 網路遮罩的事件類別
 *
 *
 * @file NetMaskEventType.cs
 */
#endregion Header

namespace Engine.Net
{
	/// <summary>
	/// The kinds of NetMaskEvent.
	/// </summary>
	public enum NetMaskEventType
	{
		OPEN,
		CLOSE,
	}
}

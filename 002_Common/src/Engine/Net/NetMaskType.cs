#region Header
/**
 * 網路遮罩類別
 *
 *
 * @file NetMaskType.cs
 */
#endregion Header

namespace Engine.Net
{
	/// <summary>
	/// The mask shown while a request is out. The value is the mask's priority: a batch shows the
	/// highest of its requests' masks.
	/// </summary>
	public enum NetMaskType
	{
		NONE = 0,
		TYPE_1 = 1,
		TYPE_2 = 2,
	}
}

#region Header
/**
 * 連線模式
 *
 *
 * @file NetMode.cs
 */
#endregion Header

namespace Engine.Net
{
	/// <summary>
	/// Which control NetManager sends through: Debug answers locally, Version1 posts to the gateway.
	/// </summary>
	public enum NetMode
	{
		Debug,
		Version1,
	}
}

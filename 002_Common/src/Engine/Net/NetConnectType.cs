#region Header
/**
 * 底層網路連線的事件類別
 *
 *
 * @file NetConnectType.cs
 */
#endregion Header

namespace Engine.Net
{
	/// <summary>
	/// The kinds of NetConnectEvent.
	/// </summary>
	public enum NetConnectType
	{
		EVENT_TYPE_LOGIN_TO_SERVER,
		EVENT_TYPE_SENDREQUEST,
		EVENT_TYPE_RECVREQUEST,
		EVENT_TYPE_RECVREQUEST_ONE,
		EVENT_TYPE_REQUEST_TIMEOUT,
		EVENT_TYPE_DISCONNECT,
	}
}

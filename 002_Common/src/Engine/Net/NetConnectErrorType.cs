#region Header
/**
 * 底層網路連線錯誤的類別
 *
 *
 * @file NetConnectErrorType.cs
 */
#endregion Header

namespace Engine.Net
{
	/// <summary>
	/// The kinds of NetConnectErrorEvent.
	/// </summary>
	public enum NetConnectErrorType
	{
		ERROR_TYPE_STRINGIFY,
		ERROR_TYPE_RESULT_JSON_DECODE,
		ERROR_TYPE_NO_STATUS,
		ERROR_TYPE_REQUEST_STATUS,
		ERROR_TYPE_CMD_STATUS,
	}
}

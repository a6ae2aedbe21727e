#region Header
/**
 * 請求封包的介面
 *
 *
 * @file INetRequest.cs
 */
#endregion Header

using Engine.Utility;

namespace Engine.Net
{
	/// <summary>
	/// A request that NetManager queues and the net controls send and answer.
	/// </summary>
	public interface INetRequest
	{
		/// <summary>
		/// The request id; a batch holds one request per id.
		/// </summary>
		int GetRequestId();

		/// <summary>
		/// The command sent for this request: {rid, data}.
		/// </summary>
		Json GetRequestPacketProtocol();

		/// <summary>
		/// Takes this request's command result, {status, data}.
		/// </summary>
		void SetResultData( Json result );

		/// <summary>
		/// The result NetDebugControl answers with, in place of the server.
		/// </summary>
		Json GetDebugData();
	}
}

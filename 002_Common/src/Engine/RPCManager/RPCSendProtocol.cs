namespace Engine.RPCManager
{
	/// <summary>
	/// The chat server's functions that RPCManager.Send calls; the lowercased name is the remote
	/// function name.
	/// </summary>
	public enum RPCSendProtocol
	{
		login,
		chat,
	}
}

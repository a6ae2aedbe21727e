namespace TELDALOR
{
	/// <summary>
	/// A connection event of an RPC, called with that RPC.
	/// </summary>
	public delegate void OnEvent(RPC rpc);
}

/// <summary>
/// The chat server's calls that RPCManager registers handlers for; the lowercased name is the
/// remote function name.
/// </summary>
public enum RPCReceiveProtocol
{
	chat,
	sys_msg,
	card_broad,
}

/*
 * Static helpers that send the login and chat calls through RPCManager.
 */
using UnityEngine;
using Engine.RPCManager;

public class RPCSender
{

    public static void Login(string nickName)
    {
        RPCManager.Send(RPCSendProtocol.login, nickName);
    }
    public static void Chat(int type, string content)
    {
        RPCManager.Send(RPCSendProtocol.chat, type, content);
    }
}

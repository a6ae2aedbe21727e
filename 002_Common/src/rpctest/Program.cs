using System;
using TELDALOR;
using System.Threading;
using Engine.Utility;

namespace rpctest
{
    class Program
    {
        static void Main(string[] args)
        {
            // Runs the RPC client forever; Run is polled about every millisecond, since Sleep(1)
            // keeps the loop from spinning a whole core.
            // The chat server's host and port may be given as arguments; the default is the
            // game's own server.
            RPC rpc  = new RPC(args.Length > 0 ? args[0] : "192.168.7.57",args.Length > 1 ? int.Parse(args[1]) : 9955,true,65535);
            rpc.OnConnect = OnConnect;
            rpc.OnDisconnect = OnDisconnect;
            rpc.Register("chat", RpcChat);
            rpc.Register("sys_msg", RpcSysMsg);

            while (true)
            {
                rpc.Run();
                Thread.Sleep(1);
            }
        }

        static void OnConnect(RPC rpc)
        {
            Console.WriteLine("OnConnect..");
            // Logs in under a fixed test nickname as soon as the connection opens.
            rpc.Call("login", "c#登入");
        }
        
        static void OnDisconnect(RPC rpc)
        {
            Console.WriteLine("OnDisconnect..");
        }

        static void RpcChat(Json args)
        {
            // Bad or short messages are dropped silently by the empty catch.
            try
            {
                //args[0]:頻道
                //args[1]:暱稱
                //args[2]:訊息
                string nickName = (string)args[1];
                string msg = (string)args[2];
                Console.WriteLine("頻道{0} {1}:{2}", args[0] ,nickName, msg);
            }
            catch {}
        }
        
        static void RpcSysMsg(Json args)
        {
            try
            {
                //args[0]: {-1=>字串常數表,-2=>公告} 系統訊息要搭配字串常數表,公告就不用
                int msgType = (int)args[0][0];
                string msgStr = (string)args[0][1];
                //args[1]: [msg1,msg2,...]  msgN=[key,val] / -1:排名,-2:獲利值
                //args[2]:頻道
				int channel = (int)args[2];

                Console.WriteLine("頻道{0} 主字串[{1},{2}] ", channel ,msgType, msgStr);

				// The sub-message list is only printed when args[1] is an array; each entry is
				// read as a [key, value] pair.
				if(args[1].IsArray)
				{
					foreach(Json item in args[1])
					{
						int key = (int)item[0];
						string val = (string)item[1];
						Console.WriteLine("\t sub[{0},{1}] ", key ,val);
					}
				}

            }
            catch {}
        }
    }
}

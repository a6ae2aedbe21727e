/*
 * Runs a scrolling broadcast marquee inside a mask. Card and system messages from RPC, and season
 * broadcasts from AllBuildStatus, are parsed into strings and queued by AddMessage. Update moves
 * the text left at MovingSpeed units per second until its right end passes the mask's left edge.
 * NextMessage then puts the text back at the right edge with the next queued message. pause true
 * means nothing is scrolling, and a new message starts only while paused, so messages play one at
 * a time in arrival order.
 */
using UnityEngine;
using UnityEngine.UI;
using HeavyDutyInspector;
using System.Collections.Generic;
using Engine.Utility;

[RequireComponent(typeof(Mask))]
public class MainMovingBroadcastController : MonoBehaviour
{
    [Comment("廣播文字", CommentType.Info)]
    public Text BroadcastText = null;
    [Comment("廣播範圍遮照", CommentType.Info)]
    public Mask BroadCastMask = null;

    // 控制字串位移
    private RectTransform textTransform;    // 實際位移的Trasform
    private float leftEdge;
    private float rightEdge;
    private bool pause;

    // 廣播訊息queue
    private List<string> messages;

    [Range(10.0f, 200.0f)]
    public float MovingSpeed = 100.0f;

    private void Start()
    {
        rpcRegister();
        // 初始化
        this.textTransform = this.BroadcastText.transform as RectTransform;
        this.pause = true;
        this.messages = new List<string>();

        // 取得範圍邊緣位置
        var rect = (this.BroadCastMask.transform as RectTransform).rect;
        // The edges come from the mask's rect and are compared with the text's localPosition in
        // Update and NextMessage.
        this.leftEdge = rect.x;
        this.rightEdge = rect.x + rect.width;
        // With an empty queue, this only moves the text to the right edge, and the marquee stays
        // paused.
        this.NextMessage();
    }

    private void OnDestroy()
    {
        rpcUnRegister();
    }

    private void rpcRegister()
    {
        Engine.RPCManager.RPCManager.Register(RPCReceiveProtocol.card_broad, broadcastCard);
        Engine.RPCManager.RPCManager.Register(RPCReceiveProtocol.sys_msg, broadcastSys);

        AllBuildStatus.BuildsInfos.AddCallback(UpdateBuildStatusType.SEASON_BROADCAST, this.receiveSeasonBroadCast);
    }

    void receiveSeasonBroadCast(params object[] obj)
    {
        // obj[0] holds a list of entries; each is parsed like an RPC message and queued in order.
        var result = (Json)obj[0];
        int count = result.Count;
        if(count != 0)
        {
            for(int i = 0; i < count; ++i)
            {
                string msg = this.processMessage(result[i]);
                this.AddMessage(msg);
            }
        }
    }

    private void rpcUnRegister()
    {
        Engine.RPCManager.RPCManager.Unregister(RPCReceiveProtocol.card_broad, broadcastCard);
        Engine.RPCManager.RPCManager.Unregister(RPCReceiveProtocol.sys_msg, broadcastSys);

        AllBuildStatus.BuildsInfos.RemoveCallback(UpdateBuildStatusType.SEASON_BROADCAST, this.receiveSeasonBroadCast);
    }

    private void Update()
    {
        //若字串尚未移出左邊範圍就移動
        if(!this.pause)
        {
            var rect = this.textTransform.rect;
            var pos = this.textTransform.localPosition;
            // Example: with a left edge of -200 and a width of 300, text at x -450 still moves,
            // because -150 is at or right of the edge. At speed 100 and a 0.02 second frame it
            // moves 2 units per frame.
            if((pos.x + rect.width) >= this.leftEdge)
            {
                pos.x -= this.MovingSpeed * Time.deltaTime;
                this.textTransform.localPosition = pos;
                // Once the right end is past the left edge the text is fully out of view, so the
                // next message is taken right away.
                this.pause = (pos.x + rect.width) < this.leftEdge;
                if(this.pause)
                    this.NextMessage();
            }
        }

    }

    /// <summary>
    /// 切換下一訊息
    /// </summary>
    public void NextMessage()
    {
        // A message that is still scrolling is never interrupted; new messages wait in the queue.
        if(!this.pause)
            return;

        // 移至右側起始點
        var pos = this.textTransform.localPosition;
        pos.x = this.rightEdge;
        this.textTransform.localPosition = pos;

        // 切換訊息
        if(this.messages.Count > 0)
        {
            string message = this.messages[0];
            // Messages leave from the front of the list, first in, first out.
            this.messages.RemoveAt(0);

            this.BroadcastText.text = message;
            // pause stays true when the queue is empty, so the next AddMessage starts the
            // scrolling.
            this.pause = false;
        }
    }

    /// <summary>
    /// 加入訊息並嘗試熱起廣播跑馬燈
    /// </summary>
    /// <param name="msg"></param>
    public void AddMessage(string msg)
    {
        this.messages.Add(msg);
        this.NextMessage();
    }

    /// <summary>
    /// RPC傳入的字串資料解析成string
    /// </summary>
    /// <param name="datas"></param>
    /// <returns></returns>
    public string processMessage(Json datas)
    {
        // datas[0] is the main entry and datas[1] is an optional list of sub entries. Each entry
        // is an op code with content, resolved by parserFormat.
        bool hasSubStr;
        string result;
        var main = new Json() { IsArray = true };
        main = datas[0];
        var sub = new Json() { IsArray = true };
        sub = datas[1];

        // Sub entries are used only when sub converts to true and has at least one element.
        if((bool)sub && sub.Count > 0)
            hasSubStr = true;
        else
            hasSubStr = false;

        // 有子字串才進行換行
        if(hasSubStr)
        {
            int count = sub.Count;
            var subStrings = new object[count];
            for(int i = 0; i < count; ++i)
                subStrings[i] = this.parserFormat(sub[i]);
            string mainString = this.parserFormat(main);

            // The main string serves as the template, and the sub strings fill its placeholders.
            result = StringExtension.ExCombineString(mainString, subStrings);
        }
        // 沒有子字串
        else
            result = this.parserFormat(main);

        return result;
    }

    /// <summary>
    /// 處理系統廣播訊息
    /// </summary>
    /// <param name="datas"></param>
    private void broadcastSys(Json datas)
    {
        string msg = processMessage(datas);
        // Both the prefix string 6 and the message are wrapped with color entry 5.
        string prefix = this.applyColorString(5, Common.Settings.SBSettings.StringBroadcast[6].Msg);
        msg = prefix + applyColorString(5, msg);

        this.AddMessage(msg);
    }

    /// <summary>
    /// 訊息字串分色處理
    /// </summary>
    /// <param name="colorNum"></param>
    /// <param name="content"></param>
    /// <returns></returns>
    private string applyColorString(int colorNum, string content)
    {
        // Template 7 is filled with the color entry at colorNum and the content.
        string colorstart = Common.Settings.SBSettings.StringBroadcast[7].Msg;
        string color = Common.Settings.SBSettings.StringBroadcast[colorNum].Msg;
        string rst = colorstart.ExCombineString(color, content);

        return rst;
    }

    /// <summary>
    /// 處理卡片廣播訊息
    /// </summary>
    /// <param name="datas"></param>
    private void broadcastCard(Json datas)
    {
        string msg = this.processMessage(datas);
        // Card messages carry two extra fields: datas[2] is the card number used to build the
        // card, and datas[3] is the item type.
        int itemNum = datas[2].IntValue;
        int itemType = datas[3].IntValue;

        var targetCard = new Common.Players.PlayerBase(itemNum);
        int colorNum = targetCard.QualityId;

        // 型態字串
        string typeTitle = Common.Settings.SBSettings.StringBroadcast[600].Msg;
        // The quality id offsets both the type name from 600 and the color from 500. For quality 2
        // and item type 4, this reads entries 602 and 502 and level string 43006.
        string typeName = Common.Settings.SBSettings.StringBroadcast[600 + colorNum].Msg;

        // 等級字串
        string levelStr;
        if(itemType == 7 && colorNum == 3)
        {
            // 使神H+等字串
            levelStr = Common.Settings.SBSettings.StringBroadcast[500].Msg;
        }
        else
        {
            // 神Cxx級字串
            levelStr = Common.Settings.SBSettings.String[43002 + itemType].Msg + "級";
        }

        string targetColor = Common.Settings.SBSettings.StringBroadcast[500 + colorNum].Msg;
        string targetName = targetCard.Name;

        // Template 600 is filled with the type name, level, color and card name.
        string sub = 
            typeTitle.ExCombineString(typeName, levelStr, targetColor, targetName);

        string mainStr = Common.Settings.SBSettings.StringBroadcast[15].Msg;
        string main = mainStr.ExCombineString(msg);
        // The message wrapped in template 15 comes first, and the card description is appended.
        string result = main + sub;

        this.AddMessage(result);
    }

    /// <summary>
    /// 解析訊息格式
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    private string parserFormat(Json data)
    {
        // data[0] picks the source table, and data[1] is the index or the literal. Ops 4 and 5 and
        // unknown ops give an empty string.
        int op = data[0].IntValue;
        Json content = data[1];
        string str;

        // mainString card cardName skill sp mall
        switch(op)
        {
            // SBSettings
            case 0:
                str = Common.Settings.SBSettings.String[content.IntValue].Msg;
                break;
            // 整數
            case 1:
                // The content's string form is used directly.
                str = content.StringValue;
                break;
            // 球員名
            case 2:
                str = Common.Settings.SBSettings.StringPlayers[content.IntValue].Name;
                break;
            // 廣播字串
            case 3:
                str = Common.Settings.SBSettings.StringBroadcast[content.IntValue].Msg;
                break;
            // 特殊技
            case 4:
                str = string.Empty;
                break;
            // SP
            case 5:
                str = string.Empty;
                break;
            // 道具
            case 6:
                str = Common.Settings.SBSettings.StringMall[content.IntValue].Msg;
                break;
            default:
                str = string.Empty;
                break;
        }
        return str;
    }


    // for test
    private void RpcSysMsg(Json args)
    {
        try
        {
            // Expects args[0] as [main id, text], args[1] as a list of [op, content] pairs and
            // args[2] as the channel, and logs them as warnings. Any exception is caught and
            // ignored.
            int msg = (int)args[0][0];
            string e = (string)args[0][1];

            int channel = (int)args[2];
            DebugEx.LogWarning(string.Format("頻道{0} 主字串[{1},{2}] ", channel, msg, e));

            if(args[1].IsArray)
            {
                foreach(Json item in args[1])
                {
                    int op = (int)item[0];
                    string content = (string)item[1];

                    DebugEx.LogWarning(string.Format("\t sub[{0},{1}] ", op, content));
                }
            }
        }
#pragma warning disable 168
        catch(System.Exception ex)
#pragma warning restore 168
        {
        }
    }

    /// <summary>
    /// 測試加入字串
    /// </summary>
    public void TestAddMessage()
    {
        // Queues one string picked by RandomEx.GetOne from a fixed list.
        this.AddMessage(
          RandomEx.GetOne(
            "登錄名單尚未編輯完成。",
            "使用總合力最高球員將名單依序補滿。",
            "人數已達上限。",
            "尚未完成登錄球員名單\n投手/野手各20名。\n確認放棄此次編輯？",
            "尚未報名天梯戰，\n確認關閉畫面？",
            "內有珍貴道具、豐富經驗、未曾出場的神祕武將金碎片與超稀有四星武器！！",
            "牛棚球員不足，請先進行名單登錄。",
            "踏上天梯，天下之上任我獨行！",
            "上週積分 : {1}", "每週日00:00更新領取狀態，積分須達{1}以上才可領取", "排名於每週日00:00重置。"));
    }
}

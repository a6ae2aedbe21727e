using Engine.Utility;

/// <summary>
/// 此ID對照CONST表 
/// </summary>
public class AudioID
{
    /// <summary>
    /// 1  角色建立,出現新角色時的SE1  resources/audio/sound/se1
    /// </summary>
    public static int Create = 1;
    /// <summary>
    /// 2  BGM campus  配合各場景  audio/bgm/campus
    /// </summary>
    public static int BG = 2;
    /// <summary>
    /// 3  RESULT = FAIL  戰鬥失敗 audio/bgm/FAIL
    /// </summary>
    public static int Battle = 3;
    /// <summary>
    /// 4  再哪裡音樂2   bgm/bgmusic2
    /// </summary>
    public static int Bgmusic2 = 4;
    /// <summary>
    /// 5   再哪裡音樂3   bgm/bgmusic3
    /// </summary>
    public static int Bgmusic3 = 5;
    /// <summary>
    /// 6  大部分按鈕的標準音.在常用的function寫好的 se2    audio/sound/se2   
    /// </summary>
    public static int Click1 = 6;
    /// <summary>
    /// 7   得到獎勵的音效 se3    audio/sound/se3
    /// </summary>
    public static int Reward = 7;
    /// <summary>
    /// 8  決定背景的聲音,在常用的function寫好的
    /// </summary>
    public static int GetAndPay = 8;
    /// <summary>
    /// 9   表格轉動的聲音(陣營BUILD畫面的轉動) sc sound for rotary table   se12
    /// </summary>
    public static int MovePic2 = 9;
    /// <summary>
    /// 10   成長，或進化的聲音 se9
    /// </summary>
    public static int Upgrade2 = 10;
    /// <summary>
    /// 11   卡牌選擇的聲音    se11
    /// </summary>
    public static int CardChoose = 11;
    /// <summary>
    /// 12   買1次EP"買"的聲音    se11
    /// </summary>
    public static int BuyOne = 12;
    /// <summary>
    /// 13    買10次EP "買"的聲音  se11
    /// </summary>
    public static int BuyTen = 13;
    /// <summary>
    /// 14   滑動的聲音se16 (和真因的聲音同時)
    /// </summary>
    public static int Move = 14;
    /// <summary>
    /// 15   加強的聲音
    /// </summary>
    public static int Enhance = 15;
    /// <summary>
    /// 16   返回0  為了防止點到按鈕紅字那邊的聲音 se2
    /// </summary>
    public static int Click2 = 16;
    /// <summary>
    /// 17   破桌的聲音    se15
    /// </summary>
    public static int Click3 = 17;
    /// <summary>
    /// 18   次數成長 "叮咚"的聲音 sc sound for times growth     se4
    /// </summary>
    public static int Combo = 18;
    /// <summary>
    /// 19   戰鬥開始的聲音
    /// </summary>
    public static int BattleStart = 19;
    /// <summary>
    /// 20   攻擊打到的音效音效 se7
    /// </summary>
    public static int BattleHit = 20;
    /// <summary>
    /// 21   魔法 se7Plus?
    /// </summary>
    public static int BattleSkill = 21;
    /// <summary>
    /// 22   打出全壘打的歡呼聲    se6
    /// </summary>
    public static int Suu = 22;
    /// <summary>
    /// 23   打出安打的歡呼聲  se4
    /// </summary>
    public static int CheerUp = 23;
    /// <summary>
    /// 24   EP強奪的聲音 se8
    /// </summary>
    public static int Steal = 24;
    /// <summary>
    /// 25    打出長打的歡呼聲   se4Plus?
    /// </summary>
    public static int CheerUp2 = 25;
    /// <summary>
    /// 26    打空球 se17
    /// </summary>
    public static int HitEmpty = 26;
    /// <summary>
    /// 27   任何戰鬥結束的聲音(勝利or失敗)       se13
    /// </summary>
    public static int BattleEnd = 27;
    /// <summary>
    /// 28   太郎回應"打!!"的聲音       se4Plus?
    /// </summary>
    public static int DaDa = 28;
    /// <summary>
    /// 29   地區打空(一般的情況)   se17Plus?
    /// </summary>
    public static int MapPoint = 29;
    /// <summary>
    /// 30   地區打空(有特殊事件 ex:回合結束) SE17plus?
    /// </summary>
    public static int MapSpPoint = 30;
}

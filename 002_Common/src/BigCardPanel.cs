/*
 * Displays large cards and lets the user page through a list of them. ShowStage reads a
 * BigCardType from param[0] and passes the list and the selected item to one of three Initial
 * overloads. Each overload boxes the list into _playerList and calls SetCard. GetPlayer later
 * turns a boxed entry into a PlayerBase based on that same type: a config id, a player id looked
 * up in _allPlayer, or the PlayerBase itself. Paging uses two slots: card1 shows the target card
 * during the slide animation, then card0 takes it over and card1 is hidden. The static ShowBy
 * methods build the parameter arrays that ShowStage expects.
 */
using CardEditor.Method;
using static Common.Data.Datas;
using Common.Players;
using Engine;
using Engine.Stage;
using Engine.Utility;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// 大卡片介面
/// </summary>
public class BigCardPanel : BaseStage
{
    /// <summary>
    /// 下一頁
    /// </summary>
    [HeavyDutyInspector.Comment("下一頁", HeavyDutyInspector.CommentType.Info)]
    public GameObject BtnNext;

    /// <summary>
    /// 上一頁
    /// </summary>
    [HeavyDutyInspector.Comment("上一頁", HeavyDutyInspector.CommentType.Info)]
    public GameObject BtnLast;

    /// <summary>
    /// 位置
    /// </summary>
    [HeavyDutyInspector.Comment("位置", HeavyDutyInspector.CommentType.Info)]
    public PlayerPostInfo PlayerPost;

    /// <summary>
    /// 卡片取得方式
    /// </summary>
    public enum BigCardType
    {
        /// <summary>
        /// ByCid
        /// </summary>
        Cid,
        /// <summary>
        /// ByPid
        /// </summary>
        Pid,
        /// <summary>
        /// Entries are PlayerBase objects that are used directly.
        /// </summary>
        PlayerBase
    }

    /// <summary>
    /// Set on every ShowStage. GetPlayer casts each list entry according to this value, so it must
    /// match what the Initial overload stored.
    /// </summary>
    BigCardType _cardType;

    /// <summary>
    /// 卡片識別碼列表
    /// </summary>
    IList<object> _playerList;

    /// <summary>
    /// 展示卡現在的序號
    /// </summary>
    int _currentIndex;

    /// <summary>
    /// 所有卡片資料
    /// </summary>
    Json _allPlayer;

    /// <summary>
    /// 組件是否在動畫處理
    /// </summary>
    bool _isTween;

    /// <summary>
    /// True only in Pid mode with param[4] true. In every other mode PlayerPost hides its tip.
    /// </summary>
    bool _isShowMode;

    /// <summary>
    /// 是否有複數以上的卡片
    /// </summary>
    bool IsShowOtherCard
    {
        get
        {
            // The getter reports whether there are two or more cards. The setter only toggles the
            // page buttons, so reading back always reflects the list count, not the value last
            // set.
            return _playerList.Count >= 2;
        }
        set
        {
            BtnNext.SetActive(value);
            BtnLast.SetActive(value);
        }
    }

    #region 實體卡片
    /// <summary>
    /// 現在顯示的卡片
    /// </summary>
    BigCard BigCard
    {
        get
        {
            // The slot is found by path on every access rather than cached. card0 holds the card
            // that stays on screen.
            return (BigCard)CardEditorMethod.GetCardComponent(TransformExtension.ExBindTransform(transform, "BigCard/card0/card_position"));
        }
    }

    /// <summary>
    /// 正在向左向右滑動的卡片
    /// </summary>
    BigCard ReadyBigCard
    {
        get
        {
            return (BigCard)CardEditorMethod.GetCardComponent(TransformExtension.ExBindTransform(transform, "BigCard/card1/card_position"));
        }
    }
    #endregion

    public override void AwakeStage()
    {
        // The sliding slot stays hidden until a page move needs it.
        ReadyBigCard.gameObject.SetActive(false);
        gameObject.SetActive(false);
    }

    public override IEnumerator ShowStage(SID fromSid, object[] param)
    {
        if (param == null)
            yield break;
        _cardType = (BigCardType)((int)param[0]);
        // param[4] is read only in Pid mode; ShowByPId supplies it.
        _isShowMode = (_cardType == BigCardType.Pid ? (bool)param[4] : false);
        switch (_cardType)
        {
            case BigCardType.Cid:
                // The Cid and PlayerBase cases stop early when fewer than three params are given.
                // The panel is then never activated.
                if (param.Length < 3)
                    yield break;
                Initial((IList<int>)param[1], (int)param[2]);
                break;
            case BigCardType.Pid:
                Initial((IList<string>)param[1], (string)param[2], (Json)param[3]);
                break;
            case BigCardType.PlayerBase:
                if (param.Length < 3)
                    yield break;
                Initial((IList<PlayerBase>)param[1], (PlayerBase)param[2]);
                break;
        }

        //全遊戲視窗插序最前人
        transform.ExSetHighestOrder();
        // Activation happens even when Initial returned early. In that case the panel shows
        // whatever it last held.
        gameObject.SetActive(true);
        
        yield break;
    }

    public override void EndStage()
    {
    }

    public override IEnumerator HideStage()
    {
        gameObject.SetActive(false);
        yield break;
    }

    /// <summary>
    /// 初始化視窗 (傳 pid 列表)
    /// </summary>
    /// <param name="playerList">卡片Pid List</param>
    /// <param name="currentPlayerId">現在的卡片Id</param>
    /// <param name="allPlayer">所有卡片資料</param>
    void Initial(IList<string> playerList, string currentPlayerId, Json allPlayer)
    {
        // If the selected id is not in the list, this returns before SetCard, so _playerList and
        // the cards keep their earlier contents.
        int index = playerList.IndexOf(currentPlayerId);
        if (index < 0)
        {
            DebugEx.LogWarning("BigCard ShowView : List裡面找不到指定的ID [ " + currentPlayerId + " ]");
            return;
        }

        // Stored before SetCard because GetPlayer reads _allPlayer in Pid mode.
        _allPlayer = allPlayer;

        // Copies the ids into an object list so one SetCard and GetPlayer path can serve all three
        // id kinds.
        IList<object> tempList = new List<object>();
        for (int i = 0; i < playerList.Count; i++)
            tempList.Add(playerList[i]);

        SetCard(tempList, index);
    }

    void Initial(IList<int> playerList, int currentConfigId)
    {
        if (playerList == null)
            return;
        int index = playerList.IndexOf(currentConfigId);
        if (index < 0)
        {
            DebugEx.LogWarning("BigCard ShowView : List裡面找不到指定的ID [ " + currentConfigId + " ]");
            return;
        }


        IList<object> tempList = new List<object>();
        for (int i = 0; i < playerList.Count; i++)
            tempList.Add(playerList[i]);

        SetCard(tempList, index);
    }

    void Initial(IList<PlayerBase> playerList, PlayerBase currentPlayerBase)
    {
        int index = playerList.IndexOf(currentPlayerBase);
        if (index < 0)
        {
            DebugEx.LogWarning("BigCard ShowView : List裡面找不到指定的ID [ " + currentPlayerBase.CardId + " ]");
            return;
        }
        IList<object> tempList = new List<object>();
        for (int i = 0; i < playerList.Count; i++)
            tempList.Add(playerList[i]);

        SetCard(tempList, index);
    }

    /// <summary>
    /// 卡片設定
    /// </summary>
    void SetCard(IList<object> playerList, int currentIndex)
    {
        // A null or empty list leaves the previous state untouched.
        if (playerList == null)
            return;
        if (playerList.Count == 0)
            return;
        _playerList = playerList;
        _currentIndex = currentIndex;
        IsShowOtherCard = _playerList.Count >= 2;
        // The tip and the card are both built from the same entry at _currentIndex.
        PlayerPost.SetPostTip(GetPlayer(_playerList[_currentIndex]), _isShowMode);
        

        BigCard.ResetCard(GetPlayer(_playerList[_currentIndex]));
    }

    #region Button Event

    /// <summary>
    /// 關閉畫面
    /// </summary>
    public void OnHide()
    {
        // Closing is ignored while a page animation is running.
        if (!_isTween)
            CoroutineEx.StartCoroutine(StageManager.HideStage(SID.BigCardPanel));
    }

    /// <summary>
    /// 選擇下一頁
    /// </summary>
    public void OnRight()
    {
        // With a single card, paging does nothing.
        if (!IsShowOtherCard)
            return;
        if (!_isTween)
            CoroutineEx.StartCoroutine(OnMove("CardRight_Move"));
    }

    /// <summary>
    /// 選擇上一頁
    /// </summary>
    public void OnLeft()
    {
        if (!IsShowOtherCard)
            return;
        if (!_isTween)
            CoroutineEx.StartCoroutine(OnMove("CardLeft_Move"));
    }

    #endregion

    public IEnumerator OnMove(string animationName)
    {
        //播放動畫中
        _isTween = true;
        #region 動畫中
        //Animation
        if (animationName.Equals("CardRight_Move"))
        {
            // The index moves before the animation so that card1 can be filled with the target
            // card while it slides in.
            AddPage(ref _currentIndex);
        }
        else if (animationName.Equals("CardLeft_Move"))
        {
            SubPage(ref _currentIndex);
        }

        ReadyBigCard.gameObject.SetActive(true);
        PlayerPost.SetPostTip(GetPlayer(_playerList[_currentIndex]), _isShowMode);

        ReadyBigCard.ResetCard(GetPlayer(_playerList[_currentIndex]));

        //播放動畫
        yield return StartCoroutine(animation.ExWaitForAnimation(animationName));

        //動畫後
        GameObject card0 = transform.ExBindGameObject("BigCard/card0");
        GameObject card1 = transform.ExBindGameObject("BigCard/card1");

        // tip

        PlayerPost.SetPostTip(GetPlayer(_playerList[_currentIndex]), _isShowMode);

        //卡片設定
        BigCard.ResetCard(GetPlayer(_playerList[_currentIndex]));

        //裝卡片的兩個物件做翻換
        card0.GetComponent<CanvasGroup>().alpha = 1;
        card1.GetComponent<CanvasGroup>().alpha = 0;

        //位置設定回中間
        card0.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0);
        // Puts card0 back at the center with unit scale, so the next move starts from the same
        // place.
        card0.GetComponent<RectTransform>().localScale = Vector3.one;

        //隱藏移動的卡片
        ReadyBigCard.gameObject.SetActive(false);
        #endregion

        //結束播放
        _isTween = false;
    }

    void UpdatePanel()
    {
    }

    /// <summary>
    /// Wraps to the start. With 3 cards, index 2 becomes 0.
    /// </summary>
    void AddPage(ref int index)
    {
        index++;
        if (index >= _playerList.Count)
            index = 0;
    }

    /// <summary>
    /// Wraps to the end. With 3 cards, index 0 becomes 2.
    /// </summary>
    void SubPage(ref int index)
    {
        index--;
        if (index < 0)
            index = _playerList.Count - 1;
    }

    PlayerBase GetPlayer(object id)
    {
        // Cid builds a new PlayerBase from the int. Pid builds a PlayerDB from the matching row of
        // _allPlayer. PlayerBase mode returns the entry itself.
        switch (_cardType)
        {
            case BigCardType.Cid:
                return new PlayerBase((int)id);
            case BigCardType.Pid:
                if (_allPlayer == null)
                    DebugEx.LogError("沒有所有卡片詳細資料");

                string strId = (string)id;
                Json row = _allPlayer[strId];

                return new PlayerDB(strId, row);
				
            case BigCardType.PlayerBase:
                return (PlayerBase)id;
        }
        return null;
    }

    /// <summary>
    /// 顯示大卡片介面(卡片組態替代方案)
    /// </summary>
    /// <param name="tempList">球員List</param>
    /// <param name="selectCId">選擇卡片識別碼</param>
    /// <returns>協程</returns>
    public static IEnumerator ShowByCId(IList<int> tempList, int selectCId)
    {
        // Params go in the order ShowStage reads them: type, list, selected id.
        yield return CoroutineEx.StartCoroutine(StageManager.AddStage(SID.BigCardPanel, BigCardType.Cid, tempList, selectCId));
    }

    public static IEnumerator ShowByPId(IList<string> tempList, string selectPId, Json AllPlayerData, bool isShow = true)
    {
        // The Pid mode also passes AllPlayerData as param[3] and isShow as param[4]. isShow
        // defaults to true, which turns the position tip on.
        yield return CoroutineEx.StartCoroutine(StageManager.AddStage(SID.BigCardPanel, BigCardType.Pid, tempList, selectPId, AllPlayerData, isShow));
    }

    public static IEnumerator ShowByPlayerBase(IList<PlayerBase> tempList, PlayerBase selectPlayerBase)
    {
        yield return CoroutineEx.StartCoroutine(StageManager.AddStage(SID.BigCardPanel, BigCardType.PlayerBase, tempList, selectPlayerBase));
    }
}

/*
 * Drives the team editor page: one team at a time shown as position cards, plus a batting-order
 * row in fielder mode, with swapping, replacing, auto-fill, copy and paste. ShowStage takes a
 * PlayerType in param[0] and lays out the cards for it, then UpdateInfo and SetPlayerPageInfo
 * redraw the team at PlayerData.CurrectTeamNum, which every handler reads and Next/Last change.
 * Taps follow a select-then-swap cycle that writes swaps into PlayerData, and in fielder mode a
 * position selection and its batting-order selection follow each other. Each edit flags the team
 * on the controller, which checks completeness before paging away.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Engine;
using Engine.Stage;
using Engine.Message;
using static Common.Data.Datas;
using CardEditor.Method;
using Common.Players;
using Common.Players.Enums;
using Common.Settings;
using TeamEditor.Event;
using Engine.Utility;

public class TeamEditorTeamPanel : BaseStage
{
    [HeavyDutyInspector.Comment("Top", HeavyDutyInspector.CommentType.Info)]
    public BaseStage TeamEditorTop;
    [HeavyDutyInspector.Comment("卡片頁面", HeavyDutyInspector.CommentType.Info)]
    public Transform CardPanel;
    [HeavyDutyInspector.Comment("棒次卡片頁面", HeavyDutyInspector.CommentType.Info)]
    public Transform OrderCardPanel;
    [HeavyDutyInspector.Comment("編輯資訊", HeavyDutyInspector.CommentType.Info)]
    public Transform EditPanel;
    [HeavyDutyInspector.Comment("隊伍卡片們", HeavyDutyInspector.CommentType.Info)]
    public Transform[] TeamCards;
    [HeavyDutyInspector.Comment("棒次卡片們", HeavyDutyInspector.CommentType.Info)]
    public Transform[] OrderCards;
    [HeavyDutyInspector.Comment("下一頁按鈕", HeavyDutyInspector.CommentType.Info)]
    public GameObject ButtonNext;
    [HeavyDutyInspector.Comment("上一頁按鈕", HeavyDutyInspector.CommentType.Info)]
    public GameObject ButtonLast;
    [HeavyDutyInspector.Comment("當前頁面的點點", HeavyDutyInspector.CommentType.Info)]
    public GameObject _mainPoint;
    [HeavyDutyInspector.Comment("其他頁面的點點", HeavyDutyInspector.CommentType.Info)]
    public GameObject[] _subPoints;
    [HeavyDutyInspector.Comment("可更換武將提示介面", HeavyDutyInspector.CommentType.Info)]
    public GameObject _canChangeHint;
    [HeavyDutyInspector.Comment("隊伍選取框", HeavyDutyInspector.CommentType.Info)]
    public GameObject SelectBlock;
    [HeavyDutyInspector.Comment("棒次選取框", HeavyDutyInspector.CommentType.Info)]
    public GameObject SelectHitterBlock;
    /// <summary>
    /// Found by SID in AwakeStage; receives edit flags, replace requests, completeness checks and
    /// the SWITCH_TEAM event.
    /// </summary>
    protected TeamEditorController _teamEditorController;
    /// <summary>
    /// Index of the team held for pasting, or -1 when nothing is copied; reset on show, paste and
    /// cancel.
    /// </summary>
    protected int _copyTeam;
    /// <summary>
    /// Selected position slot in TeamCards, -1 for none; UpdateInfo sets it to -1 each time it
    /// redraws.
    /// </summary>
    private int _currentSelectIndex;
    /// <summary>
    /// Selected slot in OrderCards, -1 for none; kept in step with _currentSelectIndex in fielder
    /// mode.
    /// </summary>
    private int _currentSelectHitterIndex;
    private Text _teamPageTxt;
    protected GameObject _copyTeamBtn;
    protected GameObject _pasteTeamBtn;
    protected GameObject _cancelCopyBtn;
    protected GrayButtonWithChildren _chamgePlayerBtn;
    /// <summary>
    /// Number of pages Next can reach: the unlocked team count, plus one locked preview page unless
    /// all GameDefine.TEAM_NUMBER teams are unlocked.
    /// </summary>
    private int _pageNum;
    /// <summary>
    /// Set from ShowStage's parameter; chooses the layout, which PlayerData list each slot maps to,
    /// and whether the batting order is linked.
    /// </summary>
    private PlayerType _state;

    /// <summary>
    /// Two overlays shown together only while the current page is beyond the unlocked team count;
    /// the first holds the text naming the unlock level.
    /// </summary>
    public List<GameObject> _mask;
    public Text _txtNextLv;

    public override void AwakeStage()
    {
        // Each lookup below logs and returns early on failure, leaving the later fields unset and
        // skipping the rest of the setup.
        _teamEditorController = (TeamEditorController)StageManager.GetStage(SID.TeamEditorController);

        if (_teamEditorController == null)
        {
            DebugEx.LogError("TeamEditor : TeamEditorController is Not Find");
            return;
        }
        _teamPageTxt = transform.ExBindComponent<Text>("EditPanel/Text");

        if (_teamPageTxt == null)
        {
            DebugEx.LogError("TeamEditor : Page Text is Not Find");
            return;
        }

        _chamgePlayerBtn = transform.ExBindComponent<GrayButtonWithChildren>("EditPanel/Button_Replace");

        if (_chamgePlayerBtn == null)
        {
            DebugEx.LogError("TeamEditor : Replace Button is Not Find");
            return;
        }

        _copyTeamBtn = transform.ExBindComponent<Button>("EditPanel/Button_Copy").gameObject;

        if (_copyTeamBtn == null)
        {
            DebugEx.LogError("TeamEditor : Copy Button Text is Not Find");
            return;
        }

        _pasteTeamBtn = transform.ExBindComponent<Button>("EditPanel/Button_Paste").gameObject;

        if (_pasteTeamBtn == null)
        {
            DebugEx.LogError("TeamEditor : Paste Button Text is Not Find");
            return;
        }

        _cancelCopyBtn = transform.ExBindComponent<Button>("EditPanel/Button_Cancel").gameObject;

        if (_cancelCopyBtn == null)
        {
            DebugEx.LogError("TeamEditor : Cancel Button Text is Not Find");
            return;
        }

        // Found by an absolute scene path, so it is only found while the panel sits at that place
        // under Canvas.
        GameObject mask = GameObject.Find("Canvas/TeamEditorController/TeamEditorTeamPanel/CardPanel/ScrollViewPage/Prompt");
        if (mask == null)
        {
            DebugEx.LogError("ScrollViewPage/maskContainer is Not Find");
            return;
        }
        _txtNextLv = mask.GetComponentInChildren<Text>();

        _mask = new List<GameObject>();
        _mask.Add(mask);

        mask = GameObject.Find("Canvas/TeamEditorController/TeamEditorTeamPanel/maskContainer");

        if (mask == null)
        {
            DebugEx.LogError("mask is Not Find");
            return;
        }

        _mask.Add(mask);

        StageManager.BindStage(SID.TeamEditorTop, TeamEditorTop);
        _copyTeam = -1;

        // Example: if the level unlocks 2 teams and TEAM_NUMBER is 5, pageNum becomes 3, the third
        // page being a locked preview; if all 5 are unlocked it stays 5.
        int pageNum = SBSettings.Const.GetMultipleTeamNum(UserData.Level);

        pageNum = pageNum == GameDefine.TEAM_NUMBER ? GameDefine.TEAM_NUMBER : pageNum + 1;
        InitialPage(pageNum);

        // Reset to the parent origin and hidden until ShowStage activates it.
        transform.localPosition = Vector3.zero;
        this.gameObject.SetActive(false);
    }


    public override IEnumerator ShowStage(SID fromSid, object[] param)
    {
        this.gameObject.SetActive(true);

        // Puts copy mode back to idle: only the copy button shows and no source team is held.
        _copyTeamBtn.SetActive(true);
        _pasteTeamBtn.SetActive(false);
        _cancelCopyBtn.SetActive(false);
        _copyTeam = -1;

        // param[0] must be a PlayerType; InitialState runs first because UpdateInfo and
        // SetPlayerPageInfo read _state.
        InitialState((PlayerType)param[0]);
        UpdateInfo();
        SetPlayerPageInfo(PlayerData.CurrectTeamNum);

        yield break;
    }

    public override IEnumerator HideStage()
    {
        this.gameObject.SetActive(false);
        yield break;
    }

    private void InitialState(PlayerType state)
    {
        _state = state;

        switch (_state)
        {
            case PlayerType.FIELDER:
                CardPanel.ExBindGameObject("FielderObjs").SetActive(true);
                CardPanel.ExBindGameObject("PitcherObjs").SetActive(false);

                // Fielder mode keeps the batting-order row at its origin; the edit bar sits at
                // -214 here versus -318 in pitcher mode.
                OrderCardPanel.localPosition = Vector3.zero;
                EditPanel.localPosition = new Vector3(0, -214, 0);

                // One position per team card, applied to each card's parent in TeamCards order;
                // these tables hold nine entries, so TeamCards may hold at most nine.
                Vector3[] orderPos = {
				                         new Vector3(454, 34, 0),
				                         new Vector3(154, 142, 0),
				                         new Vector3(-146, 142, 0),
				                         new Vector3(-450, 34, 0),
				                         new Vector3(6, -76, 0),
				                         new Vector3(306, 200, 0),
				                         new Vector3(4, 200, 0),
				                         new Vector3(-290, 200, 0),
				                         new Vector3(-146, -76, 0)	
				                     };
                for (int i = 0; i < TeamCards.Length; i++)
                {
                    TeamCards[i].parent.localPosition = orderPos[i];
                }
                break;
            case PlayerType.PITCHER:
                CardPanel.ExBindGameObject("FielderObjs").SetActive(false);
                CardPanel.ExBindGameObject("PitcherObjs").SetActive(true);

                // Pitcher mode moves the batting-order row 800 units down instead of deactivating
                // it.
                OrderCardPanel.localPosition = new Vector3(0, -800, 0);
                EditPanel.localPosition = new Vector3(0, -318, 0);

                Vector3[] orderPitcherPos = {
				                         new Vector3(-240, 172, 0),
				                         new Vector3(-44, 172, 0),
				                         new Vector3(158, 172, 0),
				                         new Vector3(354, 172, 0),
				                         new Vector3(-356, -104, 0),
				                         new Vector3(-182, -104, 0),
				                         new Vector3(-10, -104, 0),
				                         new Vector3(266, -104, 0),
				                         new Vector3(440, -104, 0)	
				                     };
                for (int i = 0; i < TeamCards.Length; i++)
                {
                    TeamCards[i].parent.localPosition = orderPitcherPos[i];
                }
                break;
        }
    }

    private void SetPlayerPageInfo(int teamIndex)
    {
        // An out-of-range team index leaves the cards unchanged.
        if (teamIndex < 0 || teamIndex >= GameDefine.TEAM_NUMBER)
        {
            return;
        }

        // Only the first GameDefine.FIELDERS_NUMBER team cards are filled, in both modes; a slot
        // without a player id is cleared and hidden.
        for (int i = 0; i < GameDefine.FIELDERS_NUMBER; i++)
        {
            SmallCard card = (SmallCard)CardEditorMethod.GetCardComponent(TeamCards[i]);
			if (card == null) continue;

            string playerId = GetPlayerID(teamIndex, i);
            if (!playerId.ExIsNullOrEmpty())
            {
                card.ResetCard(PlayerData.GetPlayerByPlayerId(playerId));
                card.gameObject.SetActive(true);
            }
            else
            {
                card.Clear();
                card.gameObject.SetActive(false);
            }
        }
    }

    // 選擇在隊伍上的卡片，薪位置互換
    public void OnSelectCard(int selectIndex)
    {
        // Three cases: tapping the selected slot again deselects it, tapping another slot while
        // one is selected swaps the two, and tapping with nothing selected selects.
        if (_currentSelectIndex == selectIndex)
        {
            AudioManagerEx.Play(AudioID.Click1);
            SetSelectIndex(-1);

            //連動棒次
            if (_state == PlayerType.FIELDER)
            {
                OnSetSelectIndex(-1);
            }

            selectHintShow(false);
        }
        else if (_currentSelectIndex != -1)
        {
            // The PlayerData swap is written only when the on-screen exchange succeeds; the
            // selection is cleared either way.
            if (CardEditorMethod.ExchangeTwoCard(TeamCards[_currentSelectIndex], TeamCards[selectIndex]))
            {
                AudioManagerEx.Play(AudioID.CardChoose);
                SetExchangePostData(PlayerData.CurrectTeamNum, _currentSelectIndex, selectIndex);
            }
            SetSelectIndex(-1);

            //連動棒次
            if (_state == PlayerType.FIELDER)
            {
                OnSetSelectIndex(-1);
            }

            selectHintShow(false);
        }
        else
        {
            // Moves the selection box onto the card's parent; the slot counts as selected only if
            // that succeeds.
            if (CardEditorMethod.SelectCard(TeamCards[selectIndex].parent, SelectBlock.transform.ExBindComponent<RectTransform>(string.Empty)))
            {
                AudioManagerEx.Play(AudioID.Click1);
                SetSelectIndex(selectIndex);

                //連動棒次
                if (_state == PlayerType.FIELDER)
                {
                    // Also selects the batting-order card that holds the same player, if there is
                    // one.
                    OnSetSelectIndex(selectIndex);
                }

                selectHintShow(true);
            }
        }
    }

    protected void selectHintShow(bool value)
    {
        // While a card is selected, the page dots and label are hidden and the change hint is
        // shown; on deselect, the page count and lock mask are recomputed from the player's
        // current level.
        if (value)
        {
            // Page count 0 hides every sub dot.
            hidPoint(0);
        }
        else
        {
            int pageNum = SBSettings.Const.GetMultipleTeamNum(UserData.Level);

            pageNum = pageNum == GameDefine.TEAM_NUMBER ? GameDefine.TEAM_NUMBER : pageNum + 1;
            InitialPage(pageNum);
        }
        _teamPageTxt.gameObject.SetActive(!value);
        _mainPoint.SetActive(!value);
        _canChangeHint.SetActive(value);

    }

    public void OnLongPress(int selectIndex)
    {
        // An empty slot does nothing; otherwise every filled team card, in slot order, is handed
        // to BigCardPanel so the viewer can page through the team starting at the pressed player.
        MinCard card = CardEditorMethod.GetCardComponent(TeamCards[selectIndex]);

        if (card.PlayerID.ExIsNullOrEmpty()) return;

        IList<string> halfCardDatas = new List<string>();

        for (int i = 0; i < GameDefine.FIELDERS_NUMBER; i++)
        {
            MinCard cardIteam = CardEditorMethod.GetCardComponent(TeamCards[i]);
            if (!cardIteam.PlayerID.ExIsNullOrEmpty())
            {
                halfCardDatas.Add(cardIteam.PlayerID);
            }
        }
        CoroutineEx.StartCoroutine(BigCardPanel.ShowByPId(halfCardDatas, card.PlayerID, PlayerData.AllPlayers, true));
    }

    protected string GetPlayerID(int teamIndex, int postOrder)
    {
        // Maps a card slot to its player id: fielder slot n reads entry n+1 of that team's
        // Fielders data, and pitcher slot n reads Pitchers entry n. Example: fielder card 2 reads
        // Fielders[team][3]. Returns null when the team has no data.
        switch (_state)
        {
            case PlayerType.FIELDER:
                Json fielderDatas = PlayerData.Fielders[teamIndex];
                if (fielderDatas == null) return null;
                return (string)fielderDatas[postOrder + 1];
            case PlayerType.PITCHER:
                Json pitcherDatas = PlayerData.Pitchers[teamIndex];
                if (pitcherDatas == null) return null;
                return (string)pitcherDatas[postOrder];
        }
        return null;
    }

    protected void SetExchangePostData(int teamIndex, int indexA, int indexB)
    {
        // Uses the same offset as GetPlayerID, so fielder slots 0 and 3 swap Fielders entries 1
        // and 4; the team is flagged as edited only when PlayerData reports a successful swap.
        switch (_state)
        {
            case PlayerType.FIELDER:
                if (PlayerData.ExChangeFielder(indexA + 1, indexB + 1, teamIndex))
                {
                    _teamEditorController.SetEditorFlag(PlayerData.CurrectTeamNum);
                }
                break;
            case PlayerType.PITCHER:
                if (PlayerData.ExChangePitcher(indexA, indexB, teamIndex))
                {
                    _teamEditorController.SetEditorFlag(PlayerData.CurrectTeamNum);
                }
                break;
        }
    }

    protected void SetSelectIndex(int index)
    {
        // A negative index hides the selection box and disables the replace button, so that button
        // is enabled only while a slot is selected.
        _currentSelectIndex = index;
        bool _buttonMode = index < 0 ? false : true;
        SelectBlock.SetActive(_buttonMode);
        _chamgePlayerBtn.EnableButton = _buttonMode;
    }

    public void OnReplacePlayer()
    {
        // Sends the selected slot's player id, or an empty string for an empty slot, to the
        // controller, then clears the selection.
        string playerId = GetPlayerID(PlayerData.CurrectTeamNum, _currentSelectIndex);
        if (!playerId.ExIsNullOrEmpty())
        {
            _teamEditorController.OnReplacePlayer(playerId, _currentSelectIndex);
        }
        else
        {
            DebugEx.Log("OnReplacePlayer : 隊伍[ " + PlayerData.CurrectTeamNum + " ] 位置[ " + _currentSelectIndex + " ] 的playerID沒有資料");
            _teamEditorController.OnReplacePlayer(string.Empty, _currentSelectIndex);
        }
        SetSelectIndex(-1);
    }


    public void OnAutoEdit()
    {
        // Only asks for confirmation; the team changes when the ENTER callback runs
        // ConfirmAutoEdit.
        MessageData message = new MessageData(MID.MessageYesNo, SBSettings.String[17526].Msg);
        message.AddCallback(MessageEventType.ENTER, (x) =>
        {
            ConfirmAutoEdit();
        });
        MessageManager.AddMessage(message);
    }

    private void ConfirmAutoEdit()
    {
        // Auto-fills both the fielders and the pitchers of the current team whatever the mode on
        // screen, then redraws, flags the team as edited and shows the completion stage.
        SetAutoEditTeamPlayer(PlayerType.FIELDER);
        SetAutoEditTeamPlayer(PlayerType.PITCHER);
        UpdateInfo();
        SetPlayerPageInfo(PlayerData.CurrectTeamNum);
        _teamEditorController.SetEditorFlag(PlayerData.CurrectTeamNum);
        CoroutineEx.StartCoroutine(StageManager.AddStage(SID.TeamEditorOrganizeComplete, new object[] { SID.TeamEditorOrganizeComplete }));
    }

    private void SetAutoEditTeamPlayer(PlayerType type)
    {
        // 領角色
        Dictionary<string, int> getPlayerIDs = new Dictionary<string, int>();
        // 全角色
        IList<string> _playerIDs = new List<string>();

        // Collects every owned player whose type matches.
        string[] keys = PlayerData.AllPlayers.Keys;
        for (int i = 0; i < keys.Length; i++)
        {
            if (PlayerDB.GetType(keys[i]) == (int)type)
            {
                _playerIDs.Add(keys[i]);
            }
        }

        // Candidates are walked in the order SortTotalAbility returns them.
        List<SortCardMethod.SortTotalAbilityStruct> sort = SortCardMethod.SortTotalAbility(_playerIDs, false);

        for (int i = 0; i < sort.Count; i++)
        {
            PlayerDB newPlayer = new PlayerDB(sort[i].ID, PlayerData.AllPlayers[sort[i].ID]);

            // Example: sorted A(5), B(5), C(7) keeps A and C and skips B, whose CardOldId 5 is
            // already taken.
            if (!getPlayerIDs.ContainsValue(newPlayer.CardOldId))
            {
                getPlayerIDs.Add(sort[i].ID, newPlayer.CardOldId);
            }

            // Stops once one player per team card is chosen; with fewer candidates, fewer slots
            // are written and the rest keep their old players.
            if (getPlayerIDs.Count >= TeamCards.Length)
            {
                break;
            }
        }

        Dictionary<string, int>.KeyCollection key = getPlayerIDs.Keys;
        int index = 0;
        foreach (string sKey in key)
        {
            switch (type)
            {
                case PlayerType.FIELDER:
                    // Fielders fill both the position list (offset by one, as in GetPlayerID) and
                    // the batting order at the same index, so the batting order follows slot
                    // order.
                    PlayerData.SetFielder(index + 1, sKey, PlayerData.CurrectTeamNum);
                    PlayerData.SetHitter(index, sKey, PlayerData.CurrectTeamNum);
                    break;
                case PlayerType.PITCHER:
                    PlayerData.SetPitcher(index, sKey, PlayerData.CurrectTeamNum);
                    break;
            }
            index++;
        }
    }

    public void OnCopyTeam()
    {
        // Only the current team index is remembered; nothing is read until OnPasteTeam, so edits
        // made to the source team before pasting are included.
        _copyTeamBtn.SetActive(false);
        _pasteTeamBtn.SetActive(true);
        _cancelCopyBtn.SetActive(true);
        _copyTeam = PlayerData.CurrectTeamNum;
        CoroutineEx.StartCoroutine(StageManager.AddStage(SID.TeamEditorCopyComplete, new object[] { SID.TeamEditorCopyComplete }));
    }

    public void OnPasteTeam()
    {
        // Without a copied team there is nothing to paste.
        if (_copyTeam == -1) return;

        //貼上武將數據
        int currect = PlayerData.CurrectTeamNum;

        // Each of the source team's three lists is turned into a string and parsed back before
        // being written over the current team, the batting order included even in pitcher mode.
        PlayerData.UpdateFieldersTeamData(Json.Parse((string)PlayerData.Fielders[_copyTeam]), currect);
        PlayerData.UpdatePitchersTeamData(Json.Parse((string)PlayerData.Pitchers[_copyTeam]), currect);
        PlayerData.UpdateHittersTeamData(Json.Parse((string)PlayerData.Hitters[_copyTeam]), currect);

        //更新視面
        UpdateInfo();
        SetPlayerPageInfo(currect);

        // Returns to idle copy mode and flags the current team as edited.
        _copyTeamBtn.SetActive(true);
        _pasteTeamBtn.SetActive(false);
        _cancelCopyBtn.SetActive(false);
        _copyTeam = -1;
        _teamEditorController.SetEditorFlag(currect);
        CoroutineEx.StartCoroutine(StageManager.AddStage(SID.TeamEditorPasteComplete, new object[] { SID.TeamEditorPasteComplete }));
    }

    public void OnCancelTeam()
    {
        // Drops the copied team and restores the idle button set.
        _copyTeamBtn.SetActive(true);
        _pasteTeamBtn.SetActive(false);
        _cancelCopyBtn.SetActive(false);
        _copyTeam = -1;
    }

    public void OnNext()
    {
        //檢查隊伍的人數是否足夠
        TeamEditorController.UncompleteType type = CheckTeam(PlayerData.CurrectTeamNum);

        if (type != TeamEditorController.UncompleteType.COMPLETE)
        {
            _teamEditorController.ShowNotEnoughPlayerMessage(PlayerData.CurrectTeamNum, type, Next);
        }
        else
        {
            Next();
        }
    }

    private void Next(bool param = false)
    {
        // The parameter matches the callback given to ShowNotEnoughPlayerMessage. Paging stops at
        // _pageNum - 1, which may be the locked preview page; UpdateInfo then shows the lock mask
        // there.
        if (PlayerData.CurrectTeamNum + 1 >= _pageNum) return;

        AudioManagerEx.Play(AudioID.Click1);
        PlayerData.CurrectTeamNum++;
        UpdateInfo();
        SetPlayerPageInfo(PlayerData.CurrectTeamNum);
    }

    public void OnLast()
    {
        TeamEditorController.UncompleteType type = CheckTeam(PlayerData.CurrectTeamNum);

        if (type != TeamEditorController.UncompleteType.COMPLETE)
        {
            _teamEditorController.ShowNotEnoughPlayerMessage(PlayerData.CurrectTeamNum, type, Last);
        }
        else
        {
            Last();
        }
    }

    private void Last(bool param = false)
    {
        // Stops at team 0; the parameter matches the warning callback, as in Next.
        if (PlayerData.CurrectTeamNum - 1 < 0) return;

        AudioManagerEx.Play(AudioID.Click1);
        PlayerData.CurrectTeamNum--;
        UpdateInfo();
        SetPlayerPageInfo(PlayerData.CurrectTeamNum);
    }

    public void UpdateCard()
    {
        // Public refresh of the current team's label, arrows, batting order and cards.
        UpdateInfo();
        SetPlayerPageInfo(PlayerData.CurrectTeamNum);
    }

    protected void UpdateInfo()
    {
        if (_teamPageTxt != null)
        {
            // String 1951 followed by the 1-based team number, so team index 0 shows 1.
            _teamPageTxt.text = SBSettings.String[1951].Msg + (PlayerData.CurrectTeamNum + 1);
        }
        SetSelectIndex(-1);
        // The main dot sits on the sub dot of the current team, so _subPoints needs an entry for
        // every reachable team index.
        _mainPoint.transform.localPosition = _subPoints[PlayerData.CurrectTeamNum].transform.localPosition;
        // Arrows: none with one page, Next only on the first, Last only on the last, both in
        // between; with _pageNum 3, index 1 shows both.
        if (_pageNum == 1)
        {
            ButtonNext.SetActive(false);
            ButtonLast.SetActive(false);
        }
        else if (PlayerData.CurrectTeamNum == 0)
        {
            ButtonNext.SetActive(true);
            ButtonLast.SetActive(false);
        }
        else if (PlayerData.CurrectTeamNum == _pageNum - 1)
        {
            ButtonNext.SetActive(false);
            ButtonLast.SetActive(true);
        }
        else
        {
            ButtonNext.SetActive(true);
            ButtonLast.SetActive(true);
        }

        if (_state == PlayerType.FIELDER)
        {
            // The batting order is shown only in fielder mode.
            UpdateHitterInfo();

            //調整選單顯示
            SetSelectHitterIndex(-1);
        }

        // Also recomputes the lock mask for the page now shown.
        selectHintShow(false);
        // Dispatched on every refresh, including after paste, auto edit and UpdateCard, not only
        // on page changes.
        _teamEditorController.EditorEvent.DispatchCallback(TeamEditor.Event.TeamEditorEventType.SWITCH_TEAM);
    }

    private void InitialPage(int pageNum)
    {
        // Stores the page count, hides the dots beyond it, and shows the mask when the current
        // team index is past the unlocked count.
        _pageNum = pageNum;
        hidPoint(_pageNum);

        int pageMax = SBSettings.Const.GetMultipleTeamNum(UserData.Level);
        // Example: 2 unlocked teams with current index 2 gives 3 > 2, so the mask shows and string
        // 418 is filled with the next unlock level and 3.
        bool bMode = PlayerData.CurrectTeamNum + 1 > pageMax;

        _mask.ForEach(c => c.SetActive(bMode));
        if (bMode)
        {
            int pageNext = SBSettings.Const.GetNextMultipleReleaseLevel(UserData.Level);
            _txtNextLv.text = SBSettings.String[418].Msg.ExCombineString(pageNext.ToString(), (pageMax + 1).ToString());
        }
    }

    private void hidPoint(int pageNum)
    {
        // Shows the first pageNum sub dots and hides the rest; 0 hides all.
        for (int i = 0; i < _subPoints.Length; i++)
        {
            _subPoints[i].SetActive(true);
        }
        for (int i = pageNum; i < _subPoints.Length; i++)
        {
            _subPoints[i].SetActive(false);
        }
    }

    private TeamEditorController.UncompleteType CheckTeam(int teamIndex)
    {
        // Only teams the controller marks as edited are checked; untouched teams count as
        // complete, so they never block paging.
        if (_teamEditorController.IsEditor(teamIndex))
        {
            return _teamEditorController.IsComplete(teamIndex);
        }
        return TeamEditorController.UncompleteType.COMPLETE;
    }





    // 棒次

    private void UpdateHitterInfo()
    {
        // Fills each batting-order card from the current team's Hitters entry at the same index,
        // with no offset; a missing team list or an empty id clears and hides the card.
        for (int i = 0; i < GameDefine.HITTER_NUMBER; i++)
        {
            MinCard card = CardEditorMethod.GetCardComponent(OrderCards[i]);
            if (card != null)
            {
                Json hitterDatas = PlayerData.Hitters[PlayerData.CurrectTeamNum];
                if (hitterDatas != null)
                {
                    string playerId = (string)hitterDatas[i];
                    if (!playerId.ExIsNullOrEmpty())
                    {
                        card.ResetCard(PlayerData.GetPlayerByPlayerId(playerId));
                        card.gameObject.SetActive(true);
                        continue;
                    }
                }
            }
            card.Clear();
            card.gameObject.SetActive(false);
            DebugEx.Log("Hitter : 位置[ " + i + " ] 的playerID沒有資料");
        }
    }

    private void SetExchangeHitterData(int teamIndex, int indexA, int indexB)
    {
        // Hitter indexes map straight to Hitters entries; the team is flagged only on a successful
        // swap.
        if (PlayerData.ExChangeHitter(indexA, indexB, teamIndex))
        {
            _teamEditorController.SetEditorFlag(PlayerData.CurrectTeamNum);
        }
    }

    public void OnSelectHittersCard(int selectHitterIndex)
    {
        // Same select, swap or deselect cycle as OnSelectCard, always linked to the position
        // cards.
        if (_currentSelectHitterIndex == selectHitterIndex)
        {
            AudioManagerEx.Play(AudioID.Click1);
            SetSelectHitterIndex(-1);
            // Clears the linked position selection too, which also disables the replace button.
            OnSetSelectHitterIndex(-1);
            selectHintShow(false);
        }
        else if (_currentSelectHitterIndex != -1)
        {
            if (CardEditorMethod.ExchangeTwoCard(OrderCards[_currentSelectHitterIndex], OrderCards[selectHitterIndex]))
            {
                AudioManagerEx.Play(AudioID.CardChoose);
                SetExchangeHitterData(PlayerData.CurrectTeamNum, _currentSelectHitterIndex, selectHitterIndex);
            }
            SetSelectHitterIndex(-1);
            OnSetSelectHitterIndex(-1);
            selectHintShow(false);
        }
        else
        {
            if (CardEditorMethod.SelectCard(OrderCards[selectHitterIndex].parent, SelectHitterBlock.transform.ExBindComponent<RectTransform>(string.Empty)))
            {
                AudioManagerEx.Play(AudioID.Click1);
                SetSelectHitterIndex(selectHitterIndex);
                // Selecting a batter also selects that player's position card, which enables the
                // replace button.
                OnSetSelectHitterIndex(selectHitterIndex);
                selectHintShow(true);
            }
        }
    }

    public void OnLongPressHittersCard(int hitterIndex)
    {
        // Like OnLongPress but over the batting-order cards, so the big card viewer pages in
        // batting order.
        MinCard card = CardEditorMethod.GetCardComponent(OrderCards[hitterIndex]);

        if (card.PlayerID.ExIsNullOrEmpty()) return;

        IList<string> halfCardDatas = new List<string>();

        for (int i = 0; i < GameDefine.HITTER_NUMBER; i++)
        {
            MinCard cardIteam = CardEditorMethod.GetCardComponent(OrderCards[i]);
            if (!cardIteam.PlayerID.ExIsNullOrEmpty())
            {
                halfCardDatas.Add(cardIteam.PlayerID);
            }
        }
        CoroutineEx.StartCoroutine(BigCardPanel.ShowByPId(halfCardDatas, card.PlayerID, PlayerData.AllPlayers, true));
    }

    private void SetSelectHitterIndex(int index)
    {
        // Unlike SetSelectIndex, this leaves the replace button alone.
        _currentSelectHitterIndex = index;
        SelectHitterBlock.SetActive(index < 0 ? false : true);
    }

    // 守備
    // 棒次
    protected void OnSetSelectIndex(int index)
    {
        // Finds the batting-order slot holding the player of position slot index (Fielders entry
        // index+1) and moves the hitter box there. It calls SetSelectHitterIndex, not
        // OnSetSelectHitterIndex, so the two links do not call each other back. If no slot
        // matches, the hitter selection is left as it was.
        if (index < 0)
        {
            SetSelectHitterIndex(-1);
        }
        else
        {
            string playerId = PlayerData.Fielders[PlayerData.CurrectTeamNum][index + 1].StringValue;
            Json hitters = PlayerData.Hitters[PlayerData.CurrectTeamNum];
            for (int i = 0; i < GameDefine.HITTER_NUMBER; i++)
            {
                if (hitters[i].StringValue.Equals(playerId))
                {
                    if (CardEditorMethod.SelectCard(OrderCards[i].parent, SelectHitterBlock.transform.ExBindComponent<RectTransform>(string.Empty)))
                    {
                        SetSelectHitterIndex(i);
                        return;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Reverse link: finds the position slot whose Fielders entry i+1 holds the batter at index and
    /// selects it through SetSelectIndex; -1 clears the position selection.
    /// </summary>
    private void OnSetSelectHitterIndex(int index)
    {
        if (index < 0)
        {
            SetSelectIndex(-1);
        }
        else
        {
            string playerId = PlayerData.Hitters[PlayerData.CurrectTeamNum][index].StringValue;
            Json fielders = PlayerData.Fielders[PlayerData.CurrectTeamNum];
            for (int i = 0; i < GameDefine.FIELDERS_NUMBER; i++)
            {
                if (fielders[i + 1].StringValue.Equals(playerId))
                {
                    if (CardEditorMethod.SelectCard(TeamCards[i].parent, SelectBlock.transform.ExBindComponent<RectTransform>(string.Empty)))
                    {
                        SetSelectIndex(i);
                        return;
                    }
                }
            }
        }
    }
}

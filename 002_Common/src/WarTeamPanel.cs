/*
 * Shows the opposing team of the selected sub-level: team name, total ability, a captain card and
 * a row of small cards that switch between fielders and pitchers. AwakeStage binds the card
 * widgets by child path and sizes the player arrays. ShowStage rebuilds the players from the
 * PlayerTeam row referenced by the sub-level, then shows the captain and the fielders. The same
 * small cards serve both views, so the pitcher view fills only as many slots as there are
 * pitchers. Long presses open a big-card viewer over either the whole roster or the captain alone.
 */
using System.Collections;
using Engine;
using Engine.Stage;
using UnityEngine.UI;
using Common.Settings;
using Common.Settings.Tables;
using Common.Players;
using static Common.Data.Datas;
using System.Collections.Generic;
using HeavyDutyInspector;

/// <summary>
/// Purpose: 顯示戰隊詳細資訊
/// </summary>
public class WarTeamPanel : BaseStage
{
    private WarController _warController;

    [Comment("野手按鈕", CommentType.Info)]
    public Button UIFieldersBtn;

    [Comment("投手按鈕", CommentType.Info)]
    public Button UIPitcherBtn;

    [Comment("總戰力", CommentType.Info)]
    public Text UITotalAbility;

    [Comment("隊伍名稱", CommentType.Info)]
    public Text UITeamName;

    /// <summary>
    /// One small card and one position label per fielder slot; the pitcher view reuses the first
    /// slots.
    /// </summary>
    private BigCard _captainCard;
    private SmallCard[] _teamCards;
    private Text[] _teamCardsPost;

    private PlayerWarDB _captainPlayer;
    private PlayerWarDB[] _fielderPlayers;
    private PlayerWarDB[] _pitcherPlayers;

    public override void AwakeStage()
    {
        base.AwakeStage();

        _warController = (WarController)StageManager.GetStage(SID.WarController);
        if (_warController == null)
        {
            DebugEx.LogError("WarTeamPanel : WarController is Not Find");
            return;
        }

        _captainCard = transform.ExBindComponent<BigCard>("CaptainCard/card0/card_position/CardInfo");

        _teamCards = new SmallCard[GameDefine.FIELDERS_NUMBER];
        _teamCardsPost = new Text[GameDefine.FIELDERS_NUMBER];
        for (int i = 0; i < _teamCards.Length; i++)
        {
            // Card i is bound under TeamCard/card{i}, so the hierarchy needs one such child per
            // fielder slot.
            _teamCards[i] = transform.ExBindComponent<SmallCard>(string.Format("TeamCard/card{0}/card_position/CardInfo", i));
            _teamCardsPost[i] = transform.ExBindComponent<Text>(string.Format("TeamCard/card{0}/Post", i));
        }

        _fielderPlayers = new PlayerWarDB[GameDefine.FIELDERS_NUMBER];
        _pitcherPlayers = new PlayerWarDB[GameDefine.PITCHER_NUMBER];

        gameObject.SetActive(false);
    }

    public override IEnumerator ShowStage(SID fromSid, object[] param)
    {
        gameObject.SetActive(true);
        InitialPlayerData();
        ResetCaptainCard();
        OnShowFieldersCard();
        yield break;
    }

    public override void EndStage()
    {
        base.EndStage();
    }

    public override IEnumerator HideStage()
    {
        gameObject.SetActive(false);
        yield break;
    }

    /// <summary>
    /// Creates a PlayerWarDB for each filled fielder and pitcher slot. Table slots are 1-based, so
    /// array index i reads slot i + 1. An ID of -1 marks an empty slot, which is logged and
    /// skipped. The total ability sums every created player. The captain is the player whose ID
    /// matches CaptainId, and a pitcher match replaces a fielder match.
    /// </summary>
    private void InitialPlayerData()
    {
        WarSubLevelStruct subLevelData = WarData.GetSubLevelData(_warController.CurrentLevel,
            _warController.CurrentSubLevel);

        PlayerTeamTable.Row crtTeam = SBSettings.PlayerTeam[subLevelData.TeamId];

        int captainID = crtTeam.CaptainId;
        int abilitySum = 0;
        _captainPlayer = null;
        for (int i = 0; i < GameDefine.FIELDERS_NUMBER; i++)
        {
            int fielderIndex = i + 1;
            int id = crtTeam.FieldersID(fielderIndex);
            if (id == -1)
            {
                DebugEx.LogError("球員表野手欄位 [", i + 1, "] 編號是空的");
                continue;
            }
            _fielderPlayers[i] = new PlayerWarDB(id, crtTeam.FieldersBorn(fielderIndex), crtTeam.FieldersLevel(fielderIndex), crtTeam.Percent);
            abilitySum += _fielderPlayers[i].TotalAbility;
            if (id == captainID)
            {
                _captainPlayer = _fielderPlayers[i];
            }

        }

        for (int i = 0; i < GameDefine.PITCHER_NUMBER; i++)
        {
            int pitcherIndex = i + 1;
            int id = crtTeam.PitcherID(i + 1);
            if (id == -1)
            {
                DebugEx.LogError("球員表投手欄位 [", i + 1, "] 編號是空的");
                continue;
            }

            _pitcherPlayers[i] = new PlayerWarDB(id, crtTeam.PitcherBorn(pitcherIndex), crtTeam.PitcherLevel(pitcherIndex), crtTeam.Percent);
            abilitySum += _pitcherPlayers[i].TotalAbility;
            if (id == captainID)
            {
                _captainPlayer = _pitcherPlayers[i];
            }
        }

        //萬一隊長沒在陣容內需將隊長Card資料預設為1級普通品質
        if (_captainPlayer == null)
        {
            // This fallback captain is not added to the total ability.
            _captainPlayer = new PlayerWarDB(captainID, 1, 1, 1.0f);
        }

        UITotalAbility.text = abilitySum.ToString();
        UITeamName.text = crtTeam.TeamName;
    }

    private void ResetCaptainCard()
    {
        _captainCard.ResetCard(_captainPlayer);
    }

    private void ShowFieldersCard()
    {
        for (int i = 0; i < GameDefine.FIELDERS_NUMBER; i++)//塞入陣容13野手卡牌主將不另外處理
        {
            if (_fielderPlayers[i] == null)
            {
                continue;
            }

            _teamCards[i].ResetCard(_fielderPlayers[i]);
            // The label is slot number i + 1, formatted with string 400 and coloured, followed by
            // the position name at 42056 + i. For example, slot index 0 reads 42056 and index 2
            // reads 42058.
            _teamCardsPost[i].text = string.Format("<color=#f07e78>{0}</color>", string.Format(SBSettings.String[400].Msg, i + 1)) + " " + SBSettings.String[42056 + i].Msg;
        }
    }

    private void ShowPitcherCard()
    {
        for (int i = 0; i < GameDefine.PITCHER_NUMBER; i++)
        {
            if (_pitcherPlayers[i] == null)
            {
                continue;
            }

            _teamCards[i].ResetCard(_pitcherPlayers[i]);
            // Index 0–3 share one role string, 4–6 another and 7–8 a third; any other index leaves
            // the label text unchanged.
            switch (i)
            {
                case 0:
                case 1:
                case 2:
                case 3:
                    _teamCardsPost[i].text = SBSettings.String[42065].Msg;//先發投手
                    break;
                case 4:
                case 5:
                case 6:
                    _teamCardsPost[i].text = SBSettings.String[42066].Msg;//中繼投手
                    break;
                case 7:
                case 8:
                    _teamCardsPost[i].text = SBSettings.String[42067].Msg;//後援投手
                    break;
            }
        }
    }

    public void ShowBigCardPanel(PlayerBase card)
    {
        // Fielders then pitchers, in slot order, so the viewer can page through the whole roster
        // starting at the chosen card.
        IList<PlayerBase> cardlist = new List<PlayerBase>();
        for (int i = 0; i < _fielderPlayers.Length; i++)
        {
            cardlist.Add(_fielderPlayers[i]);
        }
        for (int i = 0; i < _pitcherPlayers.Length; i++)
        {
            cardlist.Add(_pitcherPlayers[i]);
        }

        CoroutineEx.StartCoroutine(BigCardPanel.ShowByPlayerBase(cardlist, card));
    }

    public void OnShowFieldersCard()
    {
        // The button of the current view is made non-interactable, marking it as the selected tab.
        UIFieldersBtn.interactable = false;
        UIPitcherBtn.interactable = true;
        ShowFieldersCard();
    }

    public void OnShowPitcherCard()
    {
        UIFieldersBtn.interactable = true;
        UIPitcherBtn.interactable = false;
        ShowPitcherCard();
    }

    /// <summary>
    /// 長按時查看單一球員詳細資訊包含查看自身球員詳細資訊情況
    /// </summary>
    /// <param name="param"></param>
    public void OnSendLongPressCardMessage(object[] param)
    {
        MinCard card = (MinCard)param[0];
        // Only the captain is shown on a BigCard, so its long press opens that single card rather
        // than the roster.
        bool isCaptain = card is BigCard;
        if (isCaptain)
        {
            ShowBigCardPanelForOneCardOnly(card.Info);
        }
        else
        {
            ShowBigCardPanel(card.Info);
        }
    }

    public void ShowBigCardPanelForOneCardOnly(PlayerBase card)
    {
        IList<PlayerBase> cardlist = new List<PlayerBase>();
        cardlist.Add(card);
        CoroutineEx.StartCoroutine(BigCardPanel.ShowByPlayerBase(cardlist, card));
    }
    public void OnCancel()
    {
        CoroutineEx.StartCoroutine(_warController.OnCloseSubLevelTeamInfo());
    }
}

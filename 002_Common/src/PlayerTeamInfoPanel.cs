/*
 * Holds a team roster for display. ResetTeamData turns a roster Json into player and
 * position-label arrays for fielders and pitchers and sums their ability. ShowFieldersCard or
 * ShowPitcherCard then pours one set into the same shared row of small cards. Initial must run
 * first, because it binds the cards by path and allocates the arrays. A long press on a card opens
 * the large-card view over every listed player.
 */
using UnityEngine;
using UnityEngine.UI;
using Engine.Utility;
using Common.Settings;
using Common.Players.Enums;
using static Common.Data.Datas;
using Common.Players;
using System.Collections.Generic;
using System.Collections;

public class PlayerTeamInfoPanel : MonoBehaviour
{
    [HeavyDutyInspector.Comment("野手按鈕", HeavyDutyInspector.CommentType.Info)]
    public Button UIFieldersBtn;
    
    [HeavyDutyInspector.Comment("投手按鈕", HeavyDutyInspector.CommentType.Info)]
    public Button UIPitcherBtn;
    
    [HeavyDutyInspector.Comment("總戰力", HeavyDutyInspector.CommentType.Info)]
    public Text UITotalAbility;

	private SmallCard[] _teamCards;
	private Text[] _teamCardsPost;
	private PlayerDB[] _fielderPlayers;
	private PlayerDB[] _pitcherPlayers;
	private string[] _fielderPost;
	private string[] _pitcherPost;	
	/// <summary>
	/// The player map from the roster, kept for the large-card view.
	/// </summary>
	private Json _allPlayer;
	/// <summary>
	/// The name passed to ResetTeamData. It is compared with the viewer's nickname to decide the
	/// isShow flag.
	/// </summary>
	private string _strNickName;
	public void Initial(Transform transform)
    {
        _teamCards = new SmallCard[GameDefine.FIELDERS_NUMBER];
        _teamCardsPost = new Text[GameDefine.FIELDERS_NUMBER];
        for (int i = 0; i < _teamCards.Length; i++)
        {
            // Card slots are found by an index in the path, starting at card0, so the prefab needs
            // one such child per slot.
            _teamCards[i] = transform.ExBindComponent<SmallCard>(string.Format("TeamInfo/TeamCard/card{0}/card_position/CardInfo", i));
            _teamCardsPost[i] = transform.ExBindComponent<Text>(string.Format("TeamInfo/TeamCard/card{0}/Post", i));
        }
        _fielderPlayers = new PlayerDB[GameDefine.FIELDERS_NUMBER];
        _pitcherPlayers = new PlayerDB[GameDefine.PITCHER_NUMBER];
		_fielderPost = new string[GameDefine.FIELDERS_NUMBER];
        _pitcherPost = new string[GameDefine.PITCHER_NUMBER];
    }
	/// <summary>
	/// The roster Json is read by position: 0 is the player map keyed by id, 1 the hitter order, 2
	/// a 1-based list of ids with special posts, and 3 the pitcher order.
	/// </summary>
	public void ResetTeamData(Json teamData, string NickName)
    {
		_allPlayer = teamData[0];
		var hitterOrder = teamData[1];
		var hitterSpecialPost = teamData[2];
		var pitcherOrder = teamData[3];
		
        _strNickName = NickName;

        var totalAbility = 0;
		//		野手
		for (var i = 0; i < GameDefine.HITTER_NUMBER; i++)
        {
			// An empty place in the order leaves its slot entry empty and adds nothing to the total.
			_fielderPlayers[i] = null;
			_fielderPost[i] = string.Empty;
			if (hitterOrder.ContainsKey(i)){
				var postID = (string)hitterOrder[i];
				if (_allPlayer.ContainsKey(postID)){
					_fielderPlayers[i] = new PlayerDB(postID, _allPlayer[postID]);
					totalAbility += _fielderPlayers[i].TotalAbility;
				}
				// The j-th special-post entry that matches this id selects string 42055 + j (for
				// example, j = 1 gives 42056). It is placed after a coloured label formatted with
				// i + 1.
				for(var j = 1; j <= hitterSpecialPost.Count; j++){
					if(hitterSpecialPost[j].StringValue.Equals(postID)){
                        _fielderPost[i] = string.Format("<color=#f07e78>{0}</color>", (string.Format(SBSettings.String[400].Msg, i + 1))) + " " + SBSettings.String[42055 + j].Msg;
						break;
					}
				}
			}
        }
        //		投手
        for (var i = 0; i < GameDefine.PITCHER_NUMBER; i++)
        {
			_pitcherPlayers[i] = null;
			if (pitcherOrder.ContainsKey(i)){
				var postID = (string)pitcherOrder[i];
				if (_allPlayer.ContainsKey(postID)){
					_pitcherPlayers[i] = new PlayerDB(postID, _allPlayer[postID]);
					totalAbility += _pitcherPlayers[i].TotalAbility;
				}
			}
			// Pitcher labels depend only on the slot, not on whether a player fills it. Slots 0 to
			// 3, 4 to 6 and 7 to 8 each share one string.
			switch(i){
			case 0:
			case 1:
			case 2:
			case 3:
				_pitcherPost[i] = SBSettings.String[42065].Msg;
				break;
			case 4:
			case 5:
			case 6:
				_pitcherPost[i] = SBSettings.String[42066].Msg;
				break;
			case 7:
			case 8:
				_pitcherPost[i] = SBSettings.String[42067].Msg;
				break;
			}
        }
        UITotalAbility.text = totalAbility.ToString();
    }

    public void ShowPitcherCard()
    {
        for (int i = 0; i < GameDefine.PITCHER_NUMBER; i++)
        {
            _teamCards[i].ResetCard(_pitcherPlayers[i]);
            _teamCardsPost[i].text = _pitcherPost[i];
        }
		// The button for the view on screen is made non-interactive, and the other one is enabled.
		UIFieldersBtn.interactable = true;
		UIPitcherBtn.interactable = false;
    }

    public void ShowFieldersCard()
    {
        for (int i = 0; i < GameDefine.FIELDERS_NUMBER; i++)
        {
            _teamCards[i].ResetCard(_fielderPlayers[i]);
            _teamCardsPost[i].text = _fielderPost[i];
        }
		UIFieldersBtn.interactable = false;
		UIPitcherBtn.interactable = true;
    }

    public void ShowBigCardPanel(string targetPlayerId, bool isShow = true)
    {
        IList<string> PlayerIds = new List<string>();
        // Fielder ids come first, then pitchers, and empty slots are skipped.
        for (var i = 0; i < _fielderPlayers.Length; i++)
        {
            if (_fielderPlayers[i] == null) continue;
            var pid = _fielderPlayers[i].PlayerId;
            PlayerIds.Add(pid);
        }
        for (var i = 0; i < _pitcherPlayers.Length; i++)
        {
            if (_pitcherPlayers[i] == null) continue;
            var pid = _pitcherPlayers[i].PlayerId;
            PlayerIds.Add(pid);
        }

	    CoroutineEx.StartCoroutine(
		    BigCardPanel.ShowByPId(PlayerIds, targetPlayerId, _allPlayer, isShow));
    }
	
	public void OnSendLongPressCardMessage(params object[] param)
    {
        var smallcard = (MinCard)param[0];
		// isShow is true only when the viewer's nickname equals the stored name, which
		// PlayerInfoPanel fills from team_name.
		var isShow = UserData.NickName == _strNickName ? true : false;
        ShowBigCardPanel(smallcard.PlayerID, isShow);
    }
}

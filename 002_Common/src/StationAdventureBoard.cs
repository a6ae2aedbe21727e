/*
 * Drives the station's 18-card flip board. It builds the card objects once, fills them from
 * Datas.StationData and reacts to server replies as cards are flipped in pairs. A flip goes from
 * AskingShowCard (request 482) to ShowCardResultOnStage, which records the card in StationData's
 * progress list. When that list holds two cards, PlayingPairAnimation plays a success or a delayed
 * failure. A final reward opens the reward panel, then EndGameAndRestart (request 481) reveals
 * every card and shows the end message, and CloseAndReShow resets the board for the next round.
 */
using UnityEngine;
using UnityEngine.UI;
using HeavyDutyInspector;
using Engine;
using Common;
using Common.Settings;
using Common.Data;
using Engine.Resource;
using Engine.Stage;
using Engine.Net;
using System.Collections;
using System.Collections.Generic;
using Engine.Utility;

public class StationAdventureBoard : MonoBehaviour
{
    // UI
    // 文字顯示剩餘配對數
    public Text _txPlayAmount;
    /// <summary>
    /// Built once by InitialCardBoard and then reused; it is null until the first Show, which is
    /// why every walk over it checks for null first. Position i holds the card initialised with
    /// index i, so server card indices address it directly.
    /// </summary>
    private List<StationCardObj> ArrCard;

    [Comment("驛站 - 卡片", CommentType.Info)]
    public StationCardObj CardObject;

    [Comment("卡片桌布空間", CommentType.Info)]
    public GameObject CardBoardContainer;

    [Comment("驛站 - 開始探索", CommentType.Info)]
    public GameObject StationExploringMsg;

    [Comment("開始探索文字", CommentType.Info)]
    public Text _txtStartExploring;

    [Comment("剩餘配對次數", CommentType.Info)]
    public Text _txtPair;

    [Comment("驛站- -探險結束", CommentType.Info)]
    public GameObject _stationEndMsg;

    [Comment("驛站- -探險結束標題圖", CommentType.Info)]
    public Image _ExploreEndTitle;

	/// <summary>
	/// Handle of the pending delayed-failure wait, kept so CheckFinishFailAnima can stop it and
	/// play the failure at once.
	/// </summary>
	private Coroutine	CatchFailAnimat = null;

    #region Background Action
    /// <summary>
    /// 打開 AdventureBoard 於第一通
    /// </summary>
    public IEnumerator Show()
    {
        // Card data left from a previous visit is cleared before rebuilding; on the first call the
        // list is still null and this step is skipped.
        if( ArrCard != null ){
            ArrCard.ForEach(c => {
                c.ClearDatas();
            });
        }
        // Order matters: the cards must exist before SetInitialCardsData indexes them, and both
        // steps must finish before the statuses are refreshed below.
        yield return CoroutineEx.StartCoroutine(InitialCardBoard());
        yield return CoroutineEx.StartCoroutine(SetInitialCardsData());

        ArrCard.ForEach( c => {
            c.gameObject.SetActive(true);
        });

        ArrCard.ForEach( c => {
            c.UpdateCardStatus();
        });


        // The exploring prompt shows only while the step is EXPLORE_PRE_TIME_OVER or
        // EXPLORE_START.
        bool bInitial = Datas.StationData.CurrentStep == StationData.EXPLORE_STEP.EXPLORE_PRE_TIME_OVER || Datas.StationData.CurrentStep == StationData.EXPLORE_STEP.EXPLORE_START ? true : false;
        StationExploringMsg.gameObject.SetActive( bInitial );

        // Entering while a reward is still owed reopens the reward panel; it is not awaited, so
        // the rest of Show carries on at once.
        if( Datas.StationData.CurrentStep == StationData.EXPLORE_STEP.EXPLORE_END_SHOW_REWARD)
        {
            CoroutineEx.StartCoroutine( ShowResultPanelByPackage(Datas.StationData.ResultReward) );
        }

        // The end message is visible only when the round stands at EXPLORE_END_SHOW_ALL_CARD.
        bool isFinal = Datas.StationData.CurrentStep == StationData.EXPLORE_STEP.EXPLORE_END_SHOW_ALL_CARD ? true : false;
        _stationEndMsg.gameObject.SetActive( isFinal );

        _txtStartExploring.text = SBSettings.String[54002].Msg;
        UpdatePair();
        gameObject.SetActive( true );
    }

    public void UpdatePair()
    {
        // Shows remaining pairs over the maximum, e.g. Pair 3 and PairMax 10 give "3/10"; both
        // values are read from StationData, so call this after they change.
        _txtPair.text = Datas.StationData.Pair.ToString() + "/" + Datas.StationData.PairMax.ToString();
    }

    public IEnumerator CloseAndReShow()
    {
        // The alpha mask stays up for the whole reset and is hidden only after the new statuses
        // are applied.
        NetLoadMaskObj.Instance.ShowAlphaMask();
        _stationEndMsg.gameObject.SetActive( false );

        if(ArrCard != null)
        {
            ArrCard.ForEach( c => {
               // Close animations run side by side; the 0.3 s wait below lets them play before the
               // card data is wiped.
               StartCoroutine(c.PlayCardStatus( PlayExploreCardAnimat.PLAY_CLOSE_CARD ));
            });
            AudioManagerEx.Play(AudioID.BuyOne);
        }

        yield return new WaitForSeconds(0.3f);

        if(ArrCard != null)
        {
            ArrCard.ForEach( c => {
                c.ClearDatas();
            });
        }

        // InitialCardBoard returns at once here because the cards already exist, so only the data
        // is reapplied.
        yield return CoroutineEx.StartCoroutine(InitialCardBoard());
        yield return CoroutineEx.StartCoroutine(SetInitialCardsData());

        if(ArrCard != null)
        {
            ArrCard.ForEach( c => {
                c.UpdateCardStatus();
            });
        }

        yield return new WaitForSeconds(0.2f);
        NetLoadMaskObj.Instance.HideMask();

        // Show Station exploring message
        StationExploringMsg.gameObject.SetActive( true );
        UpdatePair();

    }

    IEnumerator InitialCardBoard()
    {
        // This guard makes construction one-time; later calls keep the existing cards.
        if(ArrCard != null)
            yield break;

        // Init cards
        ArrCard = new List<StationCardObj>();

        // Fixed board of 18 cards: index 0 reuses the template CardObject itself, and indices 1 to
        // 17 are clones added under CardBoardContainer.
        for( int i = 0; i < 18; ++i )
        {
            if( i == 0 )
            {
                ArrCard.Add( CardObject );
            }
            else
            {
                // Add Clone
                GameObject clone = GameObjectExtension.ExAddChild(CardBoardContainer, CardObject.gameObject);
                ArrCard.Add(clone.GetComponent<StationCardObj>());
            }
            // Initial(i) gives each card its board position, the same number later sent to the
            // server as nIndex.
            ArrCard[i].GetComponent<StationCardObj>().Initial(i);
        }
    }
    
    IEnumerator SetInitialCardsData()
    {
        List<ExploreCardStruct> listData = Datas.StationData.DoneCardsList;
        foreach(var item in listData)
        {
            // Each entry's Index must lie in 0 to 17 to address a built card; positions with no
            // entry in DoneCardsList keep the state ClearDatas left.
            ArrCard[item.Index].SetDatas( item );
        }
        yield break;
    }

    // Hide all of contents, and reset the initial cards fo released mode.
    public void OnDisable()
    {
        // Card data is cleared on disable so stale faces are not shown on the next Show; the list
        // of card objects itself is kept.
        if(ArrCard != null)
        {
            ArrCard.ForEach( c => {
                c.ClearDatas();
            });
        }

        gameObject.SetActive( false );
    }
    #endregion
                     
    #region Action From Game

    // card on Stage
    IEnumerator ShowCardResultOnStage(int nIndex, Json result)
    {
        // set pair
        Datas.StationData.SetPair( (int)result["pair"][0] );
        // The server's pair count is stored before the label refresh so the label shows the new
        // value.
        UpdatePair();

        // set card data
        ExploreCardStruct cardData = Datas.StationData.AddProgressCard(nIndex, result["card"]);

        // AddProgressCard appends this card to ProgressList and returns its data, so the
        // open-with-focus animation shows the face the server sent.
        ArrCard[nIndex].SetDatas( cardData );

        StartCoroutine(ArrCard[nIndex].PlayCardStatus( PlayExploreCardAnimat.PLAY_OPEN_CARD_WITH_FOCUS));

        // pair if then   
        if( Datas.StationData.ProgressList.Count == 2 )
        {
            // A second flipped card completes a pair; with only one card flipped, nothing more
            // happens until the next AskingShowCard.
            StartCoroutine(PlayingPairAnimation(nIndex, result ));
        }
        yield break;
    }

    IEnumerator PlayingPairAnimation( int nIndex, Json result)
    {
        // success
        Datas.StationData.IsSuccess = (result["reward"] != null ) ? true : false;
        // Success is read from the presence of a "reward" node. The first card's index is captured
        // here because ClearProgressData on the success path empties ProgressList.
        int fisteIndex = Datas.StationData.ProgressList[0].Index;

        // A non-null "result" node marks the last pair of the round; it is stored as ResultReward
        // for the reward panel.
        Datas.StationData.SetResultReward( result["result"] );
        bool isFinal = result["result"] != null ? true : false;

        if(Datas.StationData.IsSuccess)
        {
            // Progress is cleared at once on success so the next flip starts a new pair.
            Datas.StationData.ClearProgressData();

            // pack
    		IResourceItem[] cards = ResourceManager.AddResourceItemsFromServer(result["reward"]);

            // top tip
            TipManager.ShowIResourceItemsTip(cards);

    		AudioManagerEx.Play(AudioID.MapSpPoint);


            // When the first granted item is a player card, both matched cards are replaced with
            // it and marked SUCCESS; other reward types leave the card faces as they are.
            if(cards[0].ResourceType == ResourceItemType.PLAYER_CARD)
            {
                ArrCard[nIndex].AddReplaceResouceCard(cards[0], ExploreCardStatus.SUCCESS);
                ArrCard[fisteIndex].AddReplaceResouceCard(cards[0], ExploreCardStatus.SUCCESS);
            }
            StartCoroutine(ArrCard[nIndex].PlayCardStatus( PlayExploreCardAnimat.PLAY_SUCCESS));
            StartCoroutine(ArrCard[fisteIndex].PlayCardStatus( PlayExploreCardAnimat.PLAY_SUCCESS));

            // The one-second wait lets the success animations play before the final reward panel
            // opens.
            yield return new WaitForSeconds(1f);
            if(isFinal)
            {
                StartCoroutine( ShowResultPanelByPackage(Datas.StationData.ResultReward));
            }
        }
        else
        {
            // On failure both cards stay open and ProgressList keeps both entries. The handle is
            // stored so CheckFinishFailAnima can skip the wait, and this coroutine waits until the
            // wait ends.
            yield return CatchFailAnimat = StartCoroutine( WaitAndPlayingFailAnimation() );
        }
    }

    IEnumerator WaitAndPlayingFailAnimation()
    {
        // Two-second pause so both mismatched faces stay visible before they close.
        yield return new WaitForSeconds(2f);

        StartCoroutine(PlayingFailAnimation());
    }

    IEnumerator PlayingFailAnimation()
    {        
        // Reads both ProgressList entries, so it must run before ClearProgressData and only while
        // two cards are in progress.
        AudioManagerEx.Play(AudioID.BuyOne);
        // failed 
        StartCoroutine(ArrCard[Datas.StationData.ProgressList[0].Index].PlayCardStatus( PlayExploreCardAnimat.PLAY_CLOSE_CARD ));
        StartCoroutine(ArrCard[Datas.StationData.ProgressList[1].Index].PlayCardStatus( PlayExploreCardAnimat.PLAY_CLOSE_CARD ));

        Datas.StationData.ClearProgressData();

        // A failed last pair still ends the round, so the reward panel opens whenever ResultReward
        // was set.
        if(Datas.StationData.ResultReward != null)
        {
            StartCoroutine( ShowResultPanelByPackage(Datas.StationData.ResultReward));
        }
        yield break;
    }

	public	void	CheckFinishFailAnima()
	{
		// Acts only while a failure wait is pending with two unmatched cards. PlayingFailAnimation
		// has no yield before its end, so it finishes immediately and clears progress. Stopping
		// the wait afterwards keeps the failure from playing a second time.
		if( CatchFailAnimat != null 
		&& Datas.StationData.ProgressList.Count > 1
		&& !Datas.StationData.IsSuccess )
		{
            StartCoroutine(PlayingFailAnimation());
		 	StopCoroutine(CatchFailAnimat);
			CatchFailAnimat		= null;
		}
	}


    // reward pickup panel
    IEnumerator ShowResultPanelByPackage( Json result )
	{
		var listReward = new List<IResourceItem>();

        // Each entry is an array whose element 0 is cast to ResourceItemType and whose elements 2
        // and 1 are passed, in that order, to SBResource.GetResoureItemFromPackage.
        foreach (Json item in result)
		{
			IResourceItem resouseItem = SBResource.GetResoureItemFromPackage( (ResourceItemType)item[0].IntValue, (int)item[2], (int)item[1] );
			listReward.Add(resouseItem);
		}

        yield return new WaitForSeconds(0.2f);
		// Waits until the reward panel's Show coroutine completes before moving on.
		yield return StartCoroutine(FinishAndGetRewardPanel.Show(_ExploreEndTitle.sprite, SBSettings.String[54008].Msg, listReward));

        // The all-card reveal request starts next, and ResultReward is cleared so Show and
        // PlayingFailAnimation do not reopen the panel.
        StartCoroutine( EndGameAndRestart());
        Datas.StationData.SetResultReward( null );
    }

    #endregion Action From Game

    #region Net request first event

    /// <summary>
    /// 請求開始戰鬥局
    /// </summary>
    /// <param name="nIndex"></param>
    /// <returns></returns>
    public IEnumerator AskingShowCard( int nIndex)
    {
        // Asks the server to flip the card at board position nIndex.
        RID482Request req = new RID482Request( nIndex );
        yield return NetManager.Send(req);

        // A null result is logged and dropped with no change to the UI.
        if(req.Result == null) {
            DebugEx.LogError("rid482 is NULL");
            yield break;
        }

        DebugEx.Log("rid482:", req.Result);
        if (req.Status == 0)
        {
            // Status 0 applies the flip; 11, 12 and 13 each show their own configured message; any
            // other status is ignored.
            CoroutineEx.StartCoroutine(ShowCardResultOnStage(nIndex, req.Result));
        }
        else if(req.Status == 11)
        {
            CommonMessage.createOkUI(SBSettings.String[54005].Msg);
        }
        else if(req.Status == 12)
        {
            CommonMessage.createOkUI(SBSettings.String[54006].Msg);
        }
        else if(req.Status == 13)
        {
            CommonMessage.createOkUI(SBSettings.String[54007].Msg);
        }
        yield break;
    }
    #endregion Net request first event


    #region Net request second event

    /// <summary>
    /// 請求探索結束
    /// </summary>
    /// <returns></returns>
    public IEnumerator EndGameAndRestart()
    {
        // Requests the show-all-cards end step; it runs after the reward panel closes.
        RID481Request req = new RID481Request( RID481Request._nEndGameShowAllCard );
        yield return NetManager.Send(req);

        if(req.Result == null) {
            DebugEx.LogError("rid481 is NULL");
            yield break;
        }
        DebugEx.Log("rid481:", req.Result);
        if (req.Status == 0)
        {
            // StationData is reloaded with every card and the board reapplies it, so all positions
            // have data before the reveal.
            yield return CoroutineEx.StartCoroutine(Datas.StationData.SetDataWithCards(req.Result));
            yield return CoroutineEx.StartCoroutine(SetInitialCardsData());
            yield return new WaitForSeconds(0.4f);

            // After a 0.4 s pause each card plays PlayRemandCard and the end message appears; a
            // later ClickFinalFinish on the stage controller resets the board through
            // CloseAndReShow.
            ArrCard.ForEach( c => {
                c.PlayRemandCard();
             });

            AudioManagerEx.Play(AudioID.BuyOne);
            _stationEndMsg.gameObject.SetActive( true );
        }
    }

    #endregion Net request second event
}

/*
 * Tracks the state of one exploration session: its step, pair counts, reward data and the cards
 * played. SetData handles the server's early steps 1 and 2, SetDataWithCards handles steps 3 to 5
 * with their card list, and AddProgressCard appends cards played live. Both loaders are iterator
 * methods, so none of their code runs until the enumerator is first advanced, for example by a
 * coroutine runner, and the whole body then runs in that single step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Engine.Resource;
using Engine.Utility;

public class StationData : IGameDatas
{
    public enum EXPLORE_STEP
    {
        EXPLORE_NONE,
        EXPLORE_START,
        EXPLORE_ING,
        EXPLORE_END_SHOW_REWARD,
        EXPLORE_END_SHOW_ALL_CARD,
        EXPLORE_PRE_TIME_OVER
    }

    /// <summary>
    /// _doneCardsList receives every card and _progressList only the cards whose status is ING, and
    /// both lists hold the same instances.
    /// </summary>
    private List<ExploreCardStruct> _progressList = new List<ExploreCardStruct>();
    private List<ExploreCardStruct> _doneCardsList = new List<ExploreCardStruct>();
    private ExploreCardStruct _exploreCardStruct = new ExploreCardStruct();

    public EXPLORE_STEP CurrentStep { get; private set; }
    public int Pair { get; private set; }
    public int PairMax { get; private set; }
    public Json ResultReward { get; private set; }
    public bool IsSuccess { get; set; }
    public List<ExploreCardStruct> ProgressList { get { return _progressList; } }
    public List<ExploreCardStruct> DoneCardsList { get { return _doneCardsList; } }

    public void SetResultReward(Json result)
    {
        ResultReward = result;
    }

    public void SetStep(EXPLORE_STEP step)
    {
        CurrentStep = step;
    }

    public IEnumerator SetData(Json datas)
    {
        // Clear leaves _progressList null, so it is recreated straight away; CurrentStep is not
        // reset, so a step code other than 1 or 2 keeps the previous step.
        Clear();

        _progressList = new List<ExploreCardStruct>();

        EXPLORE_STEP step;
        var nStep = datas["step"].IntValue;
        Pair = datas["pair"][0].IntValue;
        PairMax = datas["pair"][1].IntValue;

        if (nStep == 1)
        {
            step = EXPLORE_STEP.EXPLORE_NONE;
            CurrentStep = step;
        }
        else if (nStep == 2)
        {
            CurrentStep = EXPLORE_STEP.EXPLORE_START;
            var payData = datas["pay"];
            SBResource.ExAddResourceItemsFromServer(payData, true);

            // When the explore countdown is idle at 0 and Explore is one below ExploreMax, it is
            // restarted from ExplorePerSec, because UserData's timer only decrements a positive
            // countdown and never restarts it.
            if (Common.Data.Datas.UserData.ExploreDuration == 0 && Common.Data.Datas.UserData.Explore == Common.Data.Datas.UserData.ExploreMax - 1)
            {
                Common.Data.Datas.UserData.ExploreDuration = Common.Data.Datas.UserData.ExplorePerSec;
            }
        }

        yield break;
    }

    public IEnumerator SetDataWithCards(Json datas)
    {
        Clear();

        _progressList = new List<ExploreCardStruct>();

        var Cards = datas["card"];
        Pair = datas["pair"][0].IntValue;
        PairMax = datas["pair"][1].IntValue;
        var nStep = datas["step"].IntValue;

        if (nStep == 3)
        {
            CurrentStep = EXPLORE_STEP.EXPLORE_ING;
        }

        if (nStep == 4)
        {
            CurrentStep = EXPLORE_STEP.EXPLORE_END_SHOW_REWARD;
        }

        if (nStep == 5)
        {
            CurrentStep = EXPLORE_STEP.EXPLORE_END_SHOW_ALL_CARD;
        }

        List<IResourceItem> extraCardsList = new List<IResourceItem>();
        List<int> extraCardsListID = new List<int>();
        // Extra entries are [card index, resource item], and the two lists stay parallel so that
        // IndexOf on the ids finds the matching item.
        if (datas["extra"] != null)
        {
            var extra = datas["extra"];
            foreach (Json key in extra)
            {
                int nIndex = key[0].IntValue;
                var item = key[1];
                var resouseItem = ResourceManager.GetResoureItemFromServer(item);
                extraCardsListID.Add(nIndex);
                extraCardsList.Add(resouseItem);
            }
        }

        foreach (Json key in Cards)
        {
            var temp = new ExploreCardStruct();
            temp.SetData(key);
            var isExistIndex = extraCardsListID.IndexOf(temp.Index);
            if (isExistIndex != -1)
            {
                temp.AddExtraAbilityData(extraCardsList[isExistIndex]);
            }

            DoneCardsList.Add(temp);

            if (temp.CardStatus == ExploreCardStatus.ING)
            {
                ProgressList.Add(temp);
            }
        }

        // The result is replaced only when present; Clear has already set it to null.
        if (datas["result"] != null)
        {
            ResultReward = datas["result"];
        }

        yield break;
    }

    public ExploreCardStruct AddProgressCard(int cardIndex, Json datas)
    {
        // At most two cards may be in progress; a third is logged and rejected with null.
        if (ProgressList.Count >= 2)
        {
            DebugEx.LogError("error 塞入目前進行中的卡片資料");
            return null;
        }

        var temp = new ExploreCardStruct();
        temp.SetDataByDynamic(cardIndex, datas, ExploreCardStatus.ING);
        ProgressList.Add(temp);
        DoneCardsList.Add(temp);
        return temp;
    }

    public void ClearProgressData()
    {
        // Only the in-progress list is reset, and DoneCardsList keeps its cards.
        _progressList = new List<ExploreCardStruct>();
    }

    public void Clear()
    {
        _progressList = null;
        ResultReward = null;
        DoneCardsList.Clear();
    }

    public void SetPair(int npair)
    {
        Pair = npair;
    }

    /// <summary>
    /// A standalone instance that none of the loaders fill or add to either list.
    /// </summary>
    public ExploreCardStruct ExploreCardStructData
    {
        get
        {
            return _exploreCardStruct;
        }
    }
}

/*
 * Turns the server's attack reply into a result record holding score, streak, ki, game data,
 * costs, normal rewards and an optional combo reward. Cost items are passed to
 * SBResource.ExAddResourceItemsFromServer during construction, while normal rewards are only read
 * here and are added later by PVPController.
 */
using Common.Data;
using Engine.Resource;
using Engine.Utility;
using System;

public class PVPResultStruct
{
    public PVPResultStruct(int status, Json data,string Aid, int itemIndex)
    {
        Detail = data;
        AID = Aid;
        ItemIndex = itemIndex;
        Status = status;

        Score = data["score"].IntValue;

        Progress = data["game"];
		
		Streak = data["streak"].IntValue;
        Ki = data["ki"].IntValue;
		
		// Each optional block is read only when its (bool) cast is true; otherwise Pay, Get or
		// GetComboReward stays null, which ShowNormalReward and ShowComboWinReward check.
		if ((bool)data["pay"])
			Pay = SBResource.ExAddResourceItemsFromServer(data["pay"], true);		//扣成本消
        
        if ((bool)data["get"])
            Get = Engine.Resource.ResourceManager.GetResoureItemsFromServer(data["get"]);		//獨立正常狀況下贏得的獎勵

        if((bool)data["sget"])
            GetComboReward = new ComboReward(data["sget"][0], data["sget"][1]);
    }

    public Json Detail { get; private set; }

    public IResourceItem[] Pay { get; private set; }	//成本消耗的東西
    public IResourceItem[] Get { get; private set; }	//獨立的獎勵東西

    public ComboReward GetComboReward { get; private set; }

    public string AID { get; private set; }
    public int Score { get; private set; }

    public int Streak { get; private set; }
    public int Ki { get; private set; }

    public int Status { get; private set; }
    /// <summary>
    /// True for server codes 11 through 17, the range that ErrorResultStatus turns into messages.
    /// </summary>
    public bool StatusType
    {
        // Status is set in the constructor from the server's status code.
        get { return (Status > 10 && Status < 18)? true:false; }
    }

    public bool IsWin 
    {
        // A score of 0 counts as a loss, and any other value, negative ones included, counts as a
        // win.
        get { return (Score == 0) ? false : true; }
     }

    public Json Progress { get; private set; }

    public int ItemIndex { get; private set; }

    /// <summary>
    /// Holds the two parts of sget as raw JSON: element 0 as the usual rewards and element 1 as the
    /// random rewards.
    /// </summary>
    public class ComboReward
    {
        public ComboReward(Json usual, Json random)
        {
            UsualGet = usual;
            RandomGet = random;
        }

        public Json UsualGet { get; private set; }
        public Json RandomGet { get; private set; }
    }
}

/*
 * Shows a player's profile from one Json passed as the first stage parameter, split between the
 * user-info and team-info sub-panels. AwakeStage binds both and hides the object. ShowStage fills
 * them, opens on the fielder view, raises the draw order and only then activates the object.
 */
using System.Collections;
using Common;
using UnityEngine;
using UnityEngine.UI;
using Engine.Utility;
using Common.Players;

public class PlayerInfoPanel : BaseStage
{
    [HeavyDutyInspector.Comment("玩家資訊", HeavyDutyInspector.CommentType.Info)]
    public PlayerUserInfoPanel userInfo;
    
    [HeavyDutyInspector.Comment("隊伍資訊", HeavyDutyInspector.CommentType.Info)]
    public PlayerTeamInfoPanel teamInfo;
	
    public override void AwakeStage()
    {
        base.AwakeStage();
        userInfo.Initial(transform);
        teamInfo.Initial(transform);
        gameObject.SetActive(false);
    }

    public override IEnumerator ShowStage(SID fromSid, params object[] param)
	{
	    // The Json must hold roster and team_name for the team panel, plus the fields that
	    // PlayerUserInfoPanel reads.
	    var data = (Json)param[0];

        userInfo.ResetUserData(data);
	    teamInfo.ResetTeamData(data["roster"], data["team_name"].StringValue);

        OnShowFieldersCard();
        
        transform.ExSetHighestOrder();
		gameObject.SetActive(true);
        MainControl.LogScreen(SID.PlayerInfoPanel.ToString());	

        yield break;
    }

    public void OnShowFieldersCard()
    {
        teamInfo.ShowFieldersCard();
    }

    public void OnShowPitcherCard()
    {
        teamInfo.ShowPitcherCard();
    }

    public void OnCancel()
    {
        CoroutineEx.StartCoroutine(Engine.Stage.StageManager.RemoveStage(SID.PlayerInfoPanel));
    }
}

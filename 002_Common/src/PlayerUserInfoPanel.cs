/*
 * Fills the profile side of the player panel from a Json with level, team_name, captain, ss_exp
 * and award fields. The captain image stays disabled from Initial until ResetUserData has added
 * the image. The season level and its name are both derived from ss_exp.
 */
using UnityEngine;
using UnityEngine.UI;
using Engine.Utility;
using Common.Settings;
using Common.Players.Enums;
using static Common.Data.Datas;
using Common.Players;

public class PlayerUserInfoPanel : MonoBehaviour
{
    [HeavyDutyInspector.Comment("隊長頭像", HeavyDutyInspector.CommentType.Info)]
    public RawImage UICaptainImg;

    [HeavyDutyInspector.Comment("玩家等級", HeavyDutyInspector.CommentType.Info)]
    public Text UILevel;

    [HeavyDutyInspector.Comment("玩家暱稱", HeavyDutyInspector.CommentType.Info)]
    public Text UIName;

    [HeavyDutyInspector.Comment("官階等級", HeavyDutyInspector.CommentType.Info)]
    public Text UISeasonLv;
    
    [HeavyDutyInspector.Comment("官階名稱", HeavyDutyInspector.CommentType.Info)]
    public Text UISeasonLvName;

    [HeavyDutyInspector.Comment("獎盃", HeavyDutyInspector.CommentType.Info)]
    public Text[] UIAwards;

    public void Initial(Transform transform)
    {
        UICaptainImg.enabled = false;
    }

    public void ResetUserData(Json data)
    {
        UILevel.text = SBSettings.String[38].Msg + data["level"].StringValue;
        UIName.text = data["team_name"].StringValue;

        new PlayerBase(data["captain"].IntValue).AddPlayerImage(PlayerImageSize.GREAT, UICaptainImg);
        UICaptainImg.enabled = true;

        var ssExp = data["ss_exp"].IntValue;
        var ssLevel = SBSettings.SeasonLevel.ExpToLv(ssExp);
        var ssName = SBSettings.SeasonLevel.ExpLvToName(ssLevel);
        UISeasonLv.text = SBSettings.String[18].Msg.ExCombineString(ssLevel);
        UISeasonLvName.text = ssName;

        LoadAward(data["award"]);
    }

    private void LoadAward(Json awards)
    {
        // The scroll content is moved to the same fixed position each time, before the award
        // counts are filled.
        transform.ExBindTransform("ScrollAwardPanel/content").localPosition = new Vector3(0, 175, 0);
        DebugEx.LogWarning(awards.ToString());
		for (var i = 0; i < UIAwards.Length; i++){
			// Each award slot i shows its count from the Json, or x 0 when index i is absent.
			UIAwards[i].text = awards.ContainsKey(i) ? "x " + awards[i].StringValue : "x 0";
		}
    }
}

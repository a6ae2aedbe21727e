/*
 * Fills a card describing one sub-level. It shows a building sprite for the sub-level type, the
 * captain's camp and name, whether capture is possible, total ability and a team name. Every value
 * is read from the SBSettings tables, keyed by the sub-level's TeamId and NameId.
 */
using static Common.Data.Datas;
using UnityEngine;
using UnityEngine.UI;
using Common.Settings;
using Common.Players;
using Common.Players.Enums;
using HeavyDutyInspector;

    public class CommonSubLevelInfo : BaseObj<WarSubLevelStruct>
{
    [Comment("據點圖示", CommentType.Info)]
    public Image UISubLevelImage;
    [Comment("據點武將圖示 (0守將,1副將,2主將)", CommentType.Info)]
    public Image UICaptainType;
    public Sprite[] CaptainTypeSource;
    [Comment("主將國家 (0魏,1蜀,2吳,3其他,4漢)", CommentType.Info)]
    public Image UICamp;
    public Sprite[] CampSource;
    [Comment("主將姓名", CommentType.Info)]
    public Text UIName;
    [Comment("可否招降", CommentType.Info)]
    public Text UIIsCapture;
    [Comment("總戰力", CommentType.Info)]
    public Text UITotalAbility;
    [Comment("隊伍名稱", CommentType.Info)]
    public Text UITeamName;

    protected override void InitialCardInfo()
    {
        // The captain is built from the team's CaptainId, and the same PlayerBase supplies both
        // the camp icon and the name.
        PlayerBase player = new PlayerBase(SBSettings.PlayerTeam[_info.TeamId].CaptainId);
        SetSubLevelImage();
        SetCaptainType();
        SetCamp(player);
        SetTextContent(UIName, player.Name);
        SetIsCapture();
        SetTextContent(UITotalAbility, SBSettings.PlayerTeam[_info.TeamId].TotalAbility.ToString());
        // A NameId of -1 means there is no stage string, so the team's own TeamName is used
        // instead.
        if (_info.NameId != -1)
        {
            SetTextContent(UITeamName, SBSettings.StringStage[_info.NameId].Msg);
        }
        else
        {
            SetTextContent(UITeamName, SBSettings.PlayerTeam[_info.TeamId].TeamName);
        }    
    }

    /// <summary>
    /// Loads the building prefab on every call and indexes its SourceImg by _info.Type. If the load
    /// fails, a null sprite is passed on.
    /// </summary>
    private void SetSubLevelImage()
    {
        Sprite tempSprite = null;
        Transform buildingSourceTran = Resources.Load("War/Prefab/Building/BuildingSource", typeof(Transform)) as Transform;
        if (buildingSourceTran != null)
        {
            tempSprite = buildingSourceTran.ExBindComponent<BuildingObj>().SourceImg[_info.Type];
        }
        SetImageSprite(UISubLevelImage, tempSprite, false);
    }

    /// <summary>
    /// Always shows the first captain-type sprite, whatever the sub-level data says.
    /// </summary>
    private void SetCaptainType()
    {
        SetImageSprite(UICaptainType, CaptainTypeSource[0],true);
    }

    /// <summary>
    /// The switch gives WEI, SHU, WU, OTHER and HAN indexes 0 to 4 in CampSource. Any camp not
    /// listed falls back to 0.
    /// </summary>
    public void SetCamp(PlayerBase player)
    {
        int tempInt = 0;
        switch (player.Camp)
        { 
            case PlayerCamp.WEI:
                tempInt = 0;
                break;
            case PlayerCamp.SHU:
                tempInt = 1;
                break;
            case PlayerCamp.WU:
                tempInt = 2;
                break;
            case PlayerCamp.OTHER:
                tempInt = 3;
                break;
            case PlayerCamp.HAN:
                tempInt = 4;
                break;
        }
        SetImageSprite(UICamp, CampSource[tempInt]);
    }

    /// <summary>
    /// Picks string 16080 in white when capture is allowed, otherwise string 16081 in orange.
    /// </summary>
    private void SetIsCapture()
    {
        if (_info.IsCanCapture)
        {
            SetTextContent(UIIsCapture, SBSettings.String[16080].Msg);
            SetTextColor(UIIsCapture, Color.white);
        }
        else
        {
            SetTextContent(UIIsCapture, SBSettings.String[16081].Msg);
            SetTextColor(UIIsCapture, ColorEx.GetColorFromRGB(255, 120, 0));
        }
    }
}

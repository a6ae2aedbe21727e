using Common.Char.Renderer;
using Common.Struct;
using UnityEngine.UI;
using UnityEngine;
using GameStruct;
using Common.Player;
using Common.Resource;
using Common.Results;
using Common.Scene;
using Common.Settings;
using Common.Query;
using Common.Scene.Command;
using Common.Route;
using Common.Motions;
using Common.Data.Datas;
using Common.Players;
using Common.Card.Obj.Small.Loader;
using Common.Utility.Extension;
using Common.Soul;
using Common.Charge;
using Common.Scene.Manager;
using Common.Players.Enums;
using Common.Player.Collect;
using Engine.Utility;

/// <summary>
/// Stronghold that also shows the captain of its team.
/// </summary>
public class BuildingCaptainObj : BuildingObj {

    public RawImage CaptainImage;

    public Image Img;

    protected override void InitialCardInfo() {
        base.InitialCardInfo();
        // The texture is cleared first so a reused object does not show the previous captain while
        // the new image loads.
        CaptainImage.texture = null;
        // TeamId must be a key in the team settings, or this lookup fails.
        PlayerBase hostInfo = new PlayerBase(SBSettings.PlayerTeam[_info.TeamId].CaptainId);
        hostInfo.AddPlayerImage(PlayerImageSize.GREAT, CaptainImage);
    }
}

/*
 * A stronghold icon that, on init, clears the old portrait texture and then adds the large
 * portrait of the captain of the stronghold's team, looked up by TeamId.
 */
using UnityEngine.UI;
using UnityEngine;
using Common.Settings;
using static Common.Data.Datas;
using Common.Players;
using Common.Players.Enums;
using Engine.Utility;

public class BuildingCaptainObj : BuildingObj {

    public RawImage CaptainImage;

    public Image Img;

    protected override void InitialCardInfo() {
        base.InitialCardInfo();
        CaptainImage.texture = null;
        PlayerBase hostInfo = new PlayerBase(SBSettings.PlayerTeam[_info.TeamId].CaptainId);
        hostInfo.AddPlayerImage(PlayerImageSize.GREAT, CaptainImage);
    }
}

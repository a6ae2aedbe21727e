/*
 * Plays the pre-game matchup banner. Init stores both teams and fills in the names and captain
 * images. Show then activates the object, resets the animator, loads both team logos in parallel,
 * runs the show animation to its end and hides the object again. Init must therefore come before
 * Show.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Battle.Datas;

using Common.Settings.Tables;
using Common.Settings;
using Common.Players.Enums;
using Engine.Utility;
using Engine.Datas;

using HeavyDutyInspector;

public class BattleStartBattle : BattleACBehaviour {

    #region Const
    private enum Trigger {
        go_show
    }
    #endregion

    #region Structs
    [System.Serializable]
    public class InfoData {
        [Comment("隊長圖片", CommentType.Info)]
        public RawImage ImgPlayer;
        [Comment("隊徽", CommentType.Info)]
        public RawImage ImgLogo;
        [Comment("隊名", CommentType.Info)]
        public Text TxName;
    }
    #endregion

    #region Inspector
    [Comment("客場隊資訊", CommentType.Info)]
    public InfoData Away;

    [Comment("主場隊資訊", CommentType.Info)]
    public InfoData Home;
    #endregion

    #region Callback

    /// <summary>
    /// Kept from Init for LoadTeamLogo, which looks up each team's logo entry by id.
    /// </summary>
    TeamInfo _away;
    TeamInfo _home;

    #endregion

    #region Function

    public void Init(TeamInfo away, TeamInfo home){
        _away = away;
        _home = home;

        this.Away.TxName.text = away.TeamName;
        away.Captain.AddPlayerImage(PlayerImageSize.GREAT, this.Away.ImgPlayer);

        this.Home.TxName.text = home.TeamName;
        home.Captain.AddPlayerImage(PlayerImageSize.GREAT, this.Home.ImgPlayer);
    }

    IEnumerator LoadTeamLogo() {

        var awayLogo = SBSettings.Logo[_away.LogoId].ImageUrl;
        var homeLogo = SBSettings.Logo[_home.LogoId].ImageUrl;

        var requestAwayLogo = new TextureDataRequest(awayLogo, 1);
        var requestHomeLogo = new TextureDataRequest(homeLogo, 1);

        // Both loads run together, and the routine continues once both are done.
        yield return CoroutineEx.StartParallelRoutines(DatasManager.Load(requestAwayLogo, StorageType.WeakSave),
                                                       DatasManager.Load(requestHomeLogo, StorageType.WeakSave));

        // A logo is assigned only if its request produced a texture; otherwise the image keeps its
        // previous texture.
        if ((Texture)requestAwayLogo.MainData) {
            Away.ImgLogo.texture = (Texture)requestAwayLogo.MainData;
        }

        if ((Texture)requestHomeLogo.MainData) {
            Home.ImgLogo.texture = (Texture)requestHomeLogo.MainData;
        }
    }
    public IEnumerator Show() {

        gameObject.SetActive(true);
        // ResetAnimator skips its work while the object is inactive, so activation comes first.
        ResetAnimator();

        yield return StartCoroutine(LoadTeamLogo());

        // The logos are already in place when the animation starts, because the line above waits
        // for LoadTeamLogo to finish.
        yield return StartCoroutine(GetTriggerRoutine(Trigger.go_show, 1));

        gameObject.SetActive(false);
    }

    public override void ResetAnimator() {
        if (gameObject.activeInHierarchy) {
            ResetAnimatorAndTriggers("idle", System.Enum.GetNames(typeof(Trigger)));
        }
    }
    #endregion
}

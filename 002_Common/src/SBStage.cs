/*
 * Configures the stage manager. ExInitialize runs the base Initialize, then sets two lookup tables
 * that tie each SID to a resource path or to a scene name. The maps are assigned after Initialize,
 * so these dictionaries are the ones left in place. Any SID without an entry here has no path or
 * scene in either map.
 */
using System.Collections.Generic;
using LinqTools;
using Common;

public class SBStage : Engine.Stage.StageManager
{
    public static void ExInitialize(string defaultRootName, SID defaultSID = SID.NONE)
    {
        Engine.Stage.StageManager.Initialize(defaultRootName, defaultSID);
        // A collection initializer throws ArgumentException on a duplicate key, so each SID may
        // appear only once. Values come in two forms: a folder shared by several stages, such as
        // Prefab/Stage or War/Prefab/Stage, and a full path ending in the controller's name, such
        // as prefabs/Book/BookController.
        Engine.Stage.StageManager._stageFileMap = new Dictionary<SID, string>
        {
            {SID.BigCardPanel, "Prefab/Stage"},
            {SID.SortCardPanel, "Prefab/Stage"},
            {SID.FilterCardPanel, "Prefab/Stage"},
            {SID.InAppPurchaseMenu, "Prefab/Stage"},
            {SID.PlayerInfoPanel, "Prefab/Stage"},
            {SID.UpgradePanel, "Prefab/Stage"},
            {SID.UnlockPanel, "Prefab/Stage"},
            {SID.DrawOneCardPanel, "Prefab/Stage"},
            {SID.DrawTenCardPanel, "Prefab/Stage"},
            {SID.DrawRewardPanel, "Prefab/Stage"},
            {SID.BattleReduceResultPanel, "Prefab/Stage"},
            {SID.SimpleMarket, "Prefab/Stage"},
            {SID.MainActivityPanel, "Prefab/Stage"},
            {SID.SettingPanel, "Prefab/Stage" },
            {SID.JumpTipsPanel, "Prefab/Stage"},
            {SID.LoginRewardPanel, "Prefab/Stage"},
            {SID.FinishAndGetRewardPanel, "Prefab/Stage"},
            //  TeamEditor
            {SID.TeamEditorSaveComplete, "TeamEditor/Prefab/Stage"},
            {SID.TeamEditorCopyComplete, "TeamEditor/Prefab/Stage"},
            {SID.TeamEditorPasteComplete, "TeamEditor/Prefab/Stage"},
            {SID.TeamEditorController, "TeamEditor/Prefab/Stage"},
            {SID.TeamEditorOrganizeComplete, "TeamEditor/Prefab/Stage"},
            //  Door
            { SID.DoorController, "prefabs/Door/DoorController"},
            { SID.DoorTopBar, "Door/Prefab/Stage"},
            //強化
            { SID.EnhanceController, "Enhance/Prefab/Stage"},
            //進化
            { SID.EvolutionController, "Evolution/Prefab/Stage"},
            //授權
            { SID.GrantController, "Grant/Prefab/Stage"},
            //開除
            { SID.FiredController, "Fired/Prefab/Stage"},
            //轉蛋
            { SID.CardPackController, "CardPack/Prefab/Stage"},
            //碎片
            { SID.FragmentController, "Fragment/Prefab/Stage"},
            //MARKET
            { SID.MarketController, "Market/Prefab/Stage"},
            //  Book
            { SID.BookController, "prefabs/Book/BookController"},
            { SID.BookTop, "Book/Prefab"},

            //  Corps
            { SID.CorpsController, "prefabs/Corps/CorpsController"},
            { SID.CorpsTop, "Corps/Prefabs/Stage"},

            { SID.StationController, "prefabs/Station/StationController"},
            { SID.StationTop, "Station/Prefabs"},
            //  MAIL
            { SID.MailController, "Mail/Prefab/Stage" },
            // Ranklist
            { SID.RanklistController, "Ranklist/Prefab/Stage"},
            //  Season
            { SID.SeasonController, "prefabs/Season/SeasonController"},
            {SID.EliteController, "prefabs/Elite/EliteController"},

            // Atari
            {SID.AtariController, "prefabs/Atari/AtariController" },

            // 活動系統
            {SID.ActivityController, "prefabs/Activity/ActivityController"},
            // 多人副本
            { SID.WarTeamPanel, "War/Prefab/Stage"},
            { SID.WarSubLevelInfoPanel, "War/Prefab/Stage"},
            { SID.WarNormalUpdateMsg, "War/Prefab/Stage"},
            { SID.WarActivitiesUpdateMsg, "War/Prefab/Stage"},
            { SID.WarSpPartUpdateMsg, "War/Prefab/Stage"},
            { SID.WarClearLevelRewardMsg, "War/Prefab/Stage"},
            { SID.WarNormalSurrenderMsg, "War/Prefab/Stage"},
            { SID.WarCaptureSurrenderMsg, "War/Prefab/Stage"},
            { SID.WarCaptureConfirmMsg, "War/Prefab/Stage"},
            { SID.WarAutoWarMsg, "War/Prefab"},
		};
        // These four SIDs map to scene names rather than prefab paths, and none of them also
        // appears in the file map.
        Engine.Stage.StageManager._sceneMap = new Dictionary<SID, string>
        {
            { SID.LoginController, "Login" },
            { SID.CreateController, "Create" },
            { SID.MainMenuController, "Main" },
            { SID.BattleGameController, "Battle" },
        };
    }
}

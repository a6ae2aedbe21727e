using Common.Data;
using Engine.Stage;
using Engine.Utility;

/// <summary>
/// Opens a match from a server result: the battle itself is under BATTLE_TAG, and the name whose
/// side the result is told from may be kept under BATTLE_BYWHO_TAG (no name: the player's own).
/// Show plays the match on the battle scene, ShowSimple shows only the reduced result panel when
/// quick results are set (SettingPanel.QuickBattle) and plays the match otherwise, and
/// ShowBattleGuide plays the tutorial's match. The result goes to the opened stage as its param,
/// and so back to the stage the player returns to.
/// </summary>
public static class BattleStage
{
    public const string BATTLE_TAG = "game";
    public const string BATTLE_BYWHO_TAG = "bywho";

    public static void Show(Json result, string byWho = null)
    {
        Datas.BattleDatas.SetData(result[BATTLE_TAG], byWho);
        CoroutineEx.StartSerialRoutines(MainControl.Instance.ShowLoadPage(),
            StageManager.ChangeScene(SID.BattleGameController, new object[] { result }));
    }

    public static void ShowSimple(Json result, string byWho = null)
    {
        if (byWho != null)
        {
            result[BATTLE_BYWHO_TAG] = byWho;
        }
        if (SettingPanel.QuickBattle)
        {
            CoroutineEx.StartCoroutine(StageManager.AddStage(SID.BattleReduceResultPanel, new object[] { result }));
        }
        else
        {
            Show(result, byWho);
        }
    }

    public static void ShowBattleGuide(Json game)
    {
        Datas.BattleDatas.SetData(game);
        CoroutineEx.StartSerialRoutines(MainControl.Instance.ShowLoadPage(),
            StageManager.ChangeScene(SID.BattleGameController));
    }
}

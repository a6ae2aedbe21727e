/*
 * Playoff bracket set that opens team info through the elite controller and does nothing when no
 * team id is set.
 */
using static Common.Data.Datas;
using Common.Settings;

public class EliteGamePlayoffSet : SeasonPlayoffSet
{
    public override void WatchTeamInfo()
    {
        if (string.IsNullOrEmpty(_teamId))
            return;

        StartCoroutine(EliteController.ShowTeamInfo(_teamId));
    }
}

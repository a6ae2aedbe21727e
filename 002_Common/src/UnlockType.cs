/// <summary>
/// What an UnlockPanel popup tells of; its value is the index of the popup's title in
/// UnlockPanel.TittleSource (0 a feature unlock, 1 a battle chapter unlock).
/// </summary>
public enum UnlockType
{
    BattleChapter = 1,
}

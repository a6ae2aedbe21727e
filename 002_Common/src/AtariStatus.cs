/// <summary>
/// The step the atari game is in (request 372's status): fighting, or taking the rewards.
/// </summary>
public enum AtariStatus
{
    Fight,
    GettingRewards,
}

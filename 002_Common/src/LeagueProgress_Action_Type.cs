/// <summary>
/// What the corps member list request (RID 403, "new") asks for: Action_Apply lists the members
/// awaiting approval.
/// </summary>
public static class LeagueProgress_Action_Type
{
    public const int Action_Apply = 1;
}

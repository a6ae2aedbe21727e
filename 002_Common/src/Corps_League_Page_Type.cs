/// <summary>
/// The pages of the joined club screen, in the order of its left buttons: info, members, income,
/// journal, manage.
/// </summary>
public enum Corps_League_Page_Type
{
    Type_Info,
    Type_Member,
    Type_Donate,
    Type_Journal,
    Type_Manage,
}

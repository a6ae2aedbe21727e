/// <summary>
/// One of the right-hand pages of the joined club screen, which CorpsLeagueController switches
/// between.
/// </summary>
public interface ICorpsPage
{
    Corps_League_Page_Type PageType { get; }

    bool ShowTeachIcon { get; }

    void Show();

    void Hide();
}

/// <summary>
/// Holds the last status reply; building the object and Clear both put a fresh, empty reply in its
/// place.
/// </summary>
public class AtariData : IGameDatas
{
    private const int MAX_TREASURE_TYPE = 4;

    public AtariData()
    {
        Clear();
    }

    public RID372Result StatusData { get; set; }

    public void Clear()
    {
        StatusData = new RID372Result();
    }
}

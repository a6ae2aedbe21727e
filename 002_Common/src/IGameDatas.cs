/// <summary>
/// A set of game data that GameDatasManager clears.
/// </summary>
public interface IGameDatas
{
	void Clear();
}

/*
 * Base row that wraps a Json object; SetData replaces it and ContainsId looks up a key in it.
 */
using Engine.Utility;
public abstract class TableRowBase
{
	protected Json _data = new Json();
	public Json RawData { get { return _data; } }

	public void SetData(Json data)
	{
		_data = data;
	}

	public bool ContainsId(int id)
	{
		return _data.ContainsKey(id);
	}
}

/*
 * Table whose rows are read by index. The indexer refills one shared row object, so a row it
 * returns changes on the next index; GetNewRowData returns an independent row.
 */
using Engine.Utility;
public abstract class TableBase<RowClass> : TableRowBase where RowClass : TableRowBase, new()
{
	protected RowClass _row = new RowClass();

	public RowClass this[int index]
	{
		get
		{
			Json data = _data[index];
			if (data != null)
			{
				_row.SetData(data);
				return _row;
			}
			else
			{
				return null;
			}
		}
	}

	public RowClass GetNewRowData(int index)
	{
		Json data = _data[index];
		if (data != null)
		{
			RowClass row = new RowClass();
			row.SetData(data);
			return row;
		}
		else
		{
			return null;
		}
	}
}

/*
 * Adviser rows whose name and description fields hold string ids, resolved through
 * SBSettings.String to message text; the path fields are returned as stored.
 */
namespace Common.Settings.Tables
{
	public class AdviserTable : TableBase<AdviserTable.Row>
	{
		public int Count { get { return _data.Count; } }

		public class Row : TableRowBase
		{
			public string Name
			{
				get{int a =_data["name"].IntValue;return  SBSettings.String[a].Msg;}
			}
			public string NamePath
			{
				get{return _data["name_path"].StringValue;}
			}
			public string PicPath
			{
				get{return _data["pic_path"].StringValue;}
			}
			public string Description
			{
				get{int a =_data["description"].IntValue;return  SBSettings.String[a].Msg;}
			}
		}
	}
}

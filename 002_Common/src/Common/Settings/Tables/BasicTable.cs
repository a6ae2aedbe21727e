/*
 * Basic rows are looked up by casting a ResourceItemType to a row id. GetResourceName returns that
 * row's cn_name, or an empty string when the row or name is absent.
 */
namespace Common.Settings.Tables
{
	/// <summary>
	/// 基本資料表，包含物品，貨幣，戰力等資料
	/// </summary>
	public class BasicTable : TableBase<BasicTable.Row>
	{
		public new class Row : TableRowBase
		{
			public string Name
			{
				get
				{ 
					string name = _data["cn_name"].StringValue;
					return name != null ? name : string.Empty;
				}
			}
		}

		public string GetResourceName(ResourceItemType itemType)
		{
			var currency = this[(int)itemType];

			if (currency != null)
			{
				return currency.Name;
			}
			return string.Empty;
		}
	}
}

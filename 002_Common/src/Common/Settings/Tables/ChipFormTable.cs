/*
 * Chip forms use the same layout as card forms: chip ids sit in numbered items_n fields and are
 * read through the row's CardId.
 */
using System.Collections;
using System.Collections.Generic;
using Common.Settings.Tables;
using Engine.Utility;
using UnityEngine;

namespace Common.Settings.Tables
{
	public class ChipFormTable : TableBase<ChipFormTable.Row>
	{

		/// <summary>
		/// Collects CardId(1), CardId(2) and onward until CardId returns -1 for a missing key. An
		/// id with no row gives an empty list.
		/// </summary>
		public IList<int> GetChips(int id)
		{
			IList<int> chips = new List<int>();
			int forI = 0;
			while (true)
			{
				if (this[id] == null)
					break;
				if (this[id].CardId(forI + 1) == -1)
					break;
				chips.Add(this[id].CardId(forI + 1));
				forI++;
			}
			return chips;
		}

		public class Row : TableRowBase
		{
			public int Id
			{
				get { return _data["id"].IntValue; }
			}

			public string IconPath
			{
				get
				{
					if (_data.ContainsKey ("icon_path")) {
						return _data["icon_path"].StringValue;
					}
					return string.Empty;
				}
			}

			public string Name
			{
				get
				{
					if (_data.ContainsKey ("name")) {
						return _data["name"].StringValue;
					}
					return string.Empty;
				}
			}

			public int CardId(int code)
			{
				if (_data.ContainsKey("items_" + code))
				{
					return _data["items_" + code].IntValue;
				}
				return -1;
			}
		}
	}
}

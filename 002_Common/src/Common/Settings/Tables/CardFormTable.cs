/*
 * Card forms keep their card ids in numbered fields items_1, items_2 and onward, and GetCards
 * gathers them in order into a list.
 */
using System.Collections;
using System.Collections.Generic;
using Common.Settings.Tables;
using Engine.Utility;
using UnityEngine;

namespace Common.Settings.Tables
{
	public class CardFormTable : TableBase<CardFormTable.Row>
	{

		/// <summary>
		/// Stops at the first items_n key the row lacks, so a row with items_1 and items_2 but no
		/// items_3 returns two ids. An id with no row returns an empty list.
		/// </summary>
		public IList<int> GetCards(int id)
		{
			IList<int> cards = new List<int>();
			int forI = 0;
			while (true)
			{
				if (this[id] == null)
					break;
				if (this[id].CardId(forI + 1) == -1)
					break;
				cards.Add(this[id].CardId(forI + 1));
				forI++;
			}
			return cards;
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

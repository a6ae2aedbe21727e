/*
 * Sorting helpers for lists of player ids. SortTotalAbility wraps each id with its total ability
 * and sorts those wrappers. SortForInt and SortForString sort the id list itself in place, using a
 * comparer that reads one value per id through a PlayerDB accessor chosen from the SelectSort
 * type. SortData pairs a sort type with a direction.
 */
using System;
using System.Collections.Generic;
using Common.Players;
using Common.Players.Enums;

public class SortData
{
	public SelectSort Type;
	public bool Increase;

	public SortData(SelectSort type, bool increase)
	{
		Type = type;
		Increase = increase;
	}

	/// <summary>
	/// Copy constructor, giving an independent SortData whose fields can change without touching
	/// the source.
	/// </summary>
	public SortData(SortData clone)
	{
		Type = clone.Type;
		Increase = clone.Increase;
	}
}

//排序
public class SortCardMethod
{
	//總戰力排序
	public static List<SortTotalAbilityStruct> SortTotalAbility(IList<string> playerList, bool isIncrease = true)
	{
		List<SortTotalAbilityStruct> list = new List<SortTotalAbilityStruct>();
		for (int i = 0; i < playerList.Count; i++)
		{
			var playerdb = new PlayerDB(playerList[i], Common.Data.Datas.PlayerData.AllPlayers[playerList[i]]);
			SortTotalAbilityStruct ss = new SortTotalAbilityStruct(playerdb.PlayerId, playerdb.TotalAbility);
			list.Add(ss);
		}

		// List.Sort is not stable, so players with equal total ability may end up in any order.
		list.Sort(new TotalAbilityComparer(isIncrease));

		return list;
	}

	public class SortTotalAbilityStruct{
		public SortTotalAbilityStruct(string id, int totalAbility)
		{
			ID = id;
			TotalAbility = totalAbility;
		}

		public string ID {
			get;
			private set;
		}
		public int TotalAbility{
			get;
			private set;
		}
	}

	public class TotalAbilityComparer : IComparer<SortTotalAbilityStruct>
	{
		private bool _isIncrease = true;

		public TotalAbilityComparer(bool isIncrease)
		{
			_isIncrease = isIncrease;
		}

		public int Compare(SortTotalAbilityStruct x, SortTotalAbilityStruct y)
		{
			// Ascending when _isIncrease is true: abilities 5, 9, 7 sort to 5, 7, 9, and to 9, 7,
			// 5 when it is false.
			if (x.TotalAbility > y.TotalAbility)
			{
				return (_isIncrease) ? 1 : -1;
			}
			else if (x.TotalAbility == y.TotalAbility)
			{
				return 0;
			}
			else
			{
				return _isIncrease ? -1 : 1;
			}
		}
	}

	public class SortLevelStruct{
		public SortLevelStruct(string id, int born, int level, PlayerPotential potential)
		{
			ID = id;
			Born = born;
			Level = level;
			Potential = potential;
		}

		public string ID {
			get;
			private set;
		}
		public int Born{
			get;
			private set;
		}
		public int Level{
			get;
			private set;
		}
		public PlayerPotential Potential{
			get;
			private set;
		}
	}
	
	/// <summary>
	/// Maps a sort type to a static PlayerDB accessor that returns an int for an id; types without
	/// a case, such as NAME, give null.
	/// </summary>
	public static Func<string, int> GetData(SelectSort type)
	{
		switch (type)
		{
			case SelectSort.CAMP:
				return PlayerDB.GetCampId;
			case SelectSort.STAR:
				return PlayerDB.GetStar;
			case SelectSort.LEVEL:
				return PlayerDB.GetLevel;
			case SelectSort.EVOLUTION:
				return PlayerDB.GetBorn;
			case SelectSort.POTENTIAL:
				return PlayerDB.GetPotential;
			case SelectSort.TYPE:
				return PlayerDB.GetType;
			case SelectSort.ENHANCE_EXP:
				return PlayerDB.GetEnhanceExp;
			default:
				return null;
		}
	}
	
	public static IList<string> SortForInt(List<string> sortList, SelectSort type, bool isIncrease = true)
	{
		Func<string, int> getData = GetData(type);
		IntComparer comparer = new IntComparer(isIncrease, getData);
		// Sorts the caller's list in place and returns that same list.
		sortList.Sort(comparer);

		return sortList;
	}

	public static IList<string> SortForString(List<string> sortList, SelectSort type, bool isIncrease = true)
	{
		Func<string, string> getData;
		switch (type)
		{
			case SelectSort.NAME:
				getData = PlayerDB.GetName;
				break;
			// Only NAME is sortable by string; any other type returns the list unchanged.
			default:
				return sortList;
		}
		StringComparer comparer = new StringComparer(isIncrease, getData);
		sortList.Sort(comparer);

		return sortList;
	}

	public class IntComparer : IComparer<string>
	{
		private bool _isIncrease = true;
		private Func<string, int> _getDataFunc;
		
		public IntComparer(bool isIncrease, Func<string, int> getData)
		{
			_isIncrease = isIncrease;
			_getDataFunc = getData;
		}
		
		public int Compare(string id_1, string id_2)
		{
			int data_1 = _getDataFunc(id_1);
			int data_2 = _getDataFunc(id_2);

			// The value is read afresh for both ids on every comparison, so each id's accessor
			// runs many times during one sort.
			if (data_1 > data_2)
			{
				return (_isIncrease) ? 1 : -1;
			}
			else if (data_1 == data_2)
			{
				return 0;
			}
			else
			{
				return _isIncrease ? -1 : 1;
			}
		}
	}

	public class StringComparer : IComparer<string>
	{
		private bool _isIncrease = true;
		private Func<string, string> _getDataFunc;
		
		public StringComparer(bool isIncrease, Func<string, string> getData)
		{
			_isIncrease = isIncrease;
			_getDataFunc = getData;
		}
		
		public int Compare(string id_1, string id_2)
		{
			string data_1 = _getDataFunc(id_1);
			string data_2 = _getDataFunc(id_2);

			// Descending order negates CompareTo, which compares the two names with culture-aware
			// rules.
			return _isIncrease ? data_1.CompareTo(data_2) : -1 * data_1.CompareTo(data_2);
		}
	}
}

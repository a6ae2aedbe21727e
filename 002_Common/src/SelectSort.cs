/// <summary>
/// 排序: what a card list is sorted by (SortData, SortCardMethod). TOTIAL_ABILITY and GET_TIME have
/// their own sorts in SelectCardPanel; NAME sorts by string, the rest by PlayerDB's int getters.
/// </summary>
public enum SelectSort
{
	TOTIAL_ABILITY,
	CAMP,
	STAR,
	GET_TIME,
	LEVEL,
	EVOLUTION,
	POTENTIAL,
	TYPE,
	ENHANCE_EXP,
	NAME,
}

/// <summary>
/// 商品類別: what a store item does when bought.
/// </summary>
public enum StoreType
{
	ADD_MONEY,
	RESTORE_STAMINA,
	RESTORE_SEAL,
	RESTORE_FOOD,
	EX_PACKET_SPACE,
	ADD_SEASON_TICKET,
	GOLD_GLOVE,
	ADD_EXPLORE,
}

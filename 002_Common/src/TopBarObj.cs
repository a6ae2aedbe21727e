/// <summary>
/// 頂欄物件種類: each name is the item's class, its child's name and its prefab
/// "TopBar/Prefab/<name>". They start at 1, so default(TopBarObj) names no item.
/// </summary>
public enum TopBarObj
{
    TopBarReturnObj = 1,
    TopBarGoldObj,
    TopBarMoneyObj,
    TopBarStaminaObj,
    TopBarSealObj,
    TopBarFoodObj,
    TopBarQuantityObj,
    TopBarLevelObj,
    TopBarCollectObj,
    TopBarExploreObj,
    TopBarTeachObj,
}

namespace Tip
{
    /// <summary>
    /// 各種Tip樣式: TipManager loads the prefab Resources/Tip/<name> for each.
    /// </summary>
    public enum TipID
    {
        NormalTip,
        ItemTip,
        TopTipAdd,
        TopTipReduce,
        ItemTipAdd,
        ItemTipReduce,
        TipBattle,
    }
}

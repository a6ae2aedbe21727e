/// <summary>
/// 陣營篩選: the camp a card list is filtered by (FilterCardMethod.FilterCamp); ALL keeps every
/// card. Buttons pass it as an int (FilterCardPanel, EvolutionController.OnSwitchEvolutionFilter).
/// </summary>
public enum SelectFilter
{
    ALL,
    WEI,
    SHU,
    WU,
    OTHER,
    HAN,
}

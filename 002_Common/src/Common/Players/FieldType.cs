namespace Common.Players.Enums
{
    /// <summary>
    /// 場位置: where a card stays, by PlayerDB's FieldIndex (0 球台, 1 練球場, 2 教練室).
    /// </summary>
    public enum FieldType
    {
    }
}

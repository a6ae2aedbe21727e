namespace TeamEditor.Event
{
  /// <summary>
  /// Events on the team editor's EditorEvent channel.
  /// </summary>
  public enum TeamEditorEventType
  {
    SWITCH_TEAM,
  }
}

/*
 * Team editor event class, typed by TeamEditorEventType through BaseEvent and adding no members.
 */
using UnityEngine;
using Common.Event;

namespace TeamEditor.Event
{
  public class TeamEditorEvent : BaseEvent<TeamEditorEventType>
  {
  }
}

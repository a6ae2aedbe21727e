using System.Collections.Generic;
using Engine.Message;

namespace Game.Tests
{
	/// <summary>
	/// The window each message prefab holds in the tests: it keeps the messages opened, and its
	/// Enter button runs the message's callback.
	/// </summary>
	internal class Window : BaseMessage
	{
		public static readonly List<MessageData> Opened = new List<MessageData>();

		protected override void AwakeMessage()
		{
			Opened.Add(Data);
		}

		public override void OnEnter()
		{
			Data.RunCallback(MessageEventType.ENTER, Data.Content);
			base.OnEnter();
		}
	}
}

using System.Collections.Generic;
using Engine.Message;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class MessageTests
	{
		/// <summary>
		/// The window a message prefab would hold: its Enter button runs the message's callback.
		/// </summary>
		private class YesNoWindow : BaseMessage
		{
			public override void OnEnter()
			{
				Data.RunCallback(MessageEventType.ENTER, Data.Content);
				base.OnEnter();
			}
		}

		[Fact]
		public void MessagesAreShownOneAtATimeAndTheChosenButtonCallsBack()
		{
			GameObject parent = new GameObject("MessageTestsRoot");
			GameObject prefab = new GameObject("MessageYesNo");
			prefab.AddComponent<YesNoWindow>();
			Resources.Place("Message/Prefab/MessageYesNo", prefab);
			MessageManager.Initialize(parent);
			List<object> answers = new List<object>();
			MessageData first = new MessageData(MID.MessageYesNo, new object[] { "Leave the team?" });
			first.AddCallback(MessageEventType.ENTER, x => answers.Add(x[0]));
			MessageManager.AddMessage(first);
			MessageManager.YesNoMessage("Sell the card?");

			Assert.Equal(1, parent.transform.childCount);
			YesNoWindow window = parent.GetComponentInChildren<YesNoWindow>();
			Assert.Same(first, window.Data);

			window.OnEnter();
			FrameLoop.Step();

			Assert.Equal(new object[] { "Leave the team?" }, answers);
			Assert.Equal(1, parent.transform.childCount);
			Assert.Equal("Sell the card?", parent.GetComponentInChildren<YesNoWindow>().Data.Content[0]);
			Resources.Place("Message/Prefab/MessageYesNo", null);
			UnityEngine.Object.DestroyImmediate(prefab);
			UnityEngine.Object.DestroyImmediate(parent);
		}

		[Fact]
		public void MessagesWhoseWindowsCannotBeLoadedAreSkippedAndTheQueueGoesOn()
		{
			GameObject parent = new GameObject("MessageTestsRoot");
			MessageManager.Initialize(parent);

			MessageManager.YesNoMessage("Leave the team?");
			MessageManager.AddMessage(MID.MessageConfirm, "a", 1);

			Assert.False(MessageManager.HasMessage());
			Assert.Equal(0, parent.transform.childCount);

			MessageManager.ClearMessage();

			Assert.False(MessageManager.HasMessage());
			UnityEngine.Object.DestroyImmediate(parent);
		}

		[Fact]
		public void TheChosenButtonRunsEveryCallbackAddedForItAndNoOther()
		{
			List<string> calls = new List<string>();
			MessageData data = new MessageData(MID.MessageYesNo, new object[] { "Leave the team?" });
			data.AddCallback(MessageEventType.ENTER, x => calls.Add("enter " + x[0]));
			data.AddCallback(MessageEventType.ENTER, x => calls.Add("enter again " + x[0]));
			data.AddCallback(MessageEventType.CANCEL, x => calls.Add("cancel"));

			data.RunCallback(MessageEventType.ENTER, new object[] { 7 });
			data.RunCallback(MessageEventType.SELECT_1);

			Assert.Equal(new[] { "enter 7", "enter again 7" }, calls);
		}
	}
}

using System.Collections.Generic;
using Engine.Message;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class MessageTests
	{
		[Fact]
		public void MessagesAreShownOneAtATimeAndTheChosenButtonCallsBack()
		{
			GameObject parent = new GameObject("MessageTestsRoot");
			GameObject prefab = new GameObject("MessageYesNo");
			MessageYesNo window = prefab.AddComponent<MessageYesNo>();
			GameObject text = new GameObject("Text");
			text.transform.SetParent(prefab.transform, false);
			window.Contect = text.AddComponent<Text>();
			GameObject yes = new GameObject("Yes");
			yes.transform.SetParent(prefab.transform, false);
			yes.AddComponent<Button>().onClick.AddListener(window.OnEnter);
			Resources.Place("Message/Prefab/MessageYesNo", prefab);
			MessageManager.Initialize(parent);
			List<object> answers = new List<object>();
			MessageData first = new MessageData(MID.MessageYesNo, new object[] { "Leave the team?" });
			first.AddCallback(MessageEventType.ENTER, x => answers.Add("yes"));
			MessageManager.AddMessage(first);
			MessageManager.YesNoMessage("Sell the card?");

			Assert.Equal(1, parent.transform.childCount);
			Assert.Equal("Leave the team?", parent.GetComponentInChildren<Text>().text);

			parent.transform.GetChild(0).Find("Yes").GetComponent<Button>().OnPointerClick(null);
			FrameLoop.Step();

			Assert.Equal(new object[] { "yes" }, answers);
			Assert.Equal(1, parent.transform.childCount);
			Assert.Equal("Sell the card?", parent.GetComponentInChildren<Text>().text);
			Assert.Null(window.Contect.text);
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

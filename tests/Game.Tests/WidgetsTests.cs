/*
 * Builds GameObjects in code, adds the UI components under test and drives them directly, by
 * SendMessage or by stepping frames through FrameLoop. The tests then check clicks, materials,
 * text alpha, child counts, page events, console output and the loaded scene. Each test destroys
 * what it created with DestroyImmediate, because later tests look objects up by name. The nested
 * Receiver counts the messages sent to it.
 */
using System.Collections.Generic;
using Engine.Stage;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class WidgetsTests
	{
		[Fact]
		public void AGreyedButtonStopsTakingClicksAndItsGraphicTurnsGrey()
		{
			GameObject go = new GameObject("GrayButton");
			Image image = go.AddComponent<Image>();
			GrayButton gray = go.AddComponent<GrayButton>();
			// GetComponent finds a Button that was never added here, so adding GrayButton is what
			// supplies it.
			Button button = go.GetComponent<Button>();
			int clicks = 0;
			button.onClick.AddListener(() => clicks++);

			gray.EnableButton = false;
			// Null event data is enough to trigger the click path. While greyed, the listener is
			// not called and the image gets a material.
			button.OnPointerClick(null);

			Assert.Equal(0, clicks);
			Assert.NotNull(image.material);

			gray.EnableButton = true;
			button.OnPointerClick(null);

			Assert.Equal(1, clicks);
			// Re-enabling clears the material back to null.
			Assert.Null(image.material);
			Object.DestroyImmediate(go);
		}

		[Fact]
		public void AGreyedContainerGreysItsChildrenAndFadesTheirText()
		{
			GameObject go = new GameObject("GrayContainer");
			GameObject icon = new GameObject("Icon");
			icon.transform.SetParent(go.transform);
			Image image = icon.AddComponent<Image>();
			GameObject hidden = new GameObject("Hidden");
			hidden.transform.SetParent(go.transform);
			Image clear = hidden.AddComponent<Image>();
			// An image with zero alpha is left without a grey material.
			clear.color = new Color(1, 1, 1, 0);
			GameObject label = new GameObject("Label");
			label.transform.SetParent(go.transform);
			Text text = label.AddComponent<Text>();
			GrayContainerWithChildren gray = go.AddComponent<GrayContainerWithChildren>();

			gray.EnableGray = true;

			Assert.NotNull(image.material);
			Assert.Null(clear.material);
			// Text gets no material. Its alpha drops to 100/255 instead and goes back to 1 when
			// grey is turned off.
			Assert.Null(text.material);
			Assert.Equal(100 / 255f, text.color.a, 3);

			gray.EnableGray = false;

			Assert.Null(image.material);
			Assert.Equal(1f, text.color.a);
			Object.DestroyImmediate(go);
		}

		[Fact]
		public void APagedScrollViewTurnsPagesWithItsThreePanels()
		{
			GameObject go = new GameObject("ScrollView");
			RectTransform rect = go.AddComponent<RectTransform>();
			rect.sizeDelta = new Vector2(640, 400);
			go.AddComponent<ScrollRect>();
			GameObject content = new GameObject("content");
			content.AddComponent<RectTransform>();
			content.transform.SetParent(go.transform);
			GameObject item = new GameObject("item");
			ScrollViewPage_SomeItem page = go.AddComponent<ScrollViewPage_SomeItem>();
			page.scrollItem = item;
			page.isLoop = true;
			List<string> events = new List<string>();
			// Each event records its state, the current page and the page index held by each of
			// the three panels.
			page.AddCallback(e => events.Add(e.State + " " + e.CurrentPage + " " + e.ScrollItems[0].Index + e.ScrollItems[1].Index + e.ScrollItems[2].Index));

			// Four pages with looping. At page 2 the panels hold 1, 2, 3, that is the previous,
			// current and next page. Two steps forward wrap from 3 to 0 (panels 3, 0, 1), and one
			// step back returns to 3.
			page.Initialize(4);
			page.ToTargetPage(2);
			page.ToNextPage();
			page.ToNextPage();
			page.ToLastPage();

			// However far it turns, the view keeps only three panel objects under content.
			Assert.Equal(3, content.transform.childCount);
			Assert.Equal(new[]
			{
				"GoAssignPage 2 123",
				"GoNextPage 3 230",
				"GoNextPage 0 301",
				"GoLastPage 3 230",
			}, events);
			Object.DestroyImmediate(go);
		}

		[Fact]
		public void TheStansAssetsHelpersLoadALevelAndSendAMessageOnClick()
		{
			GameObject go = new GameObject("LoadButton");
			go.AddComponent<DefaultPreviewButton>();
			SALoadedSceneOnClick load = go.AddComponent<SALoadedSceneOnClick>();
			load.levelName = "SAClickLevel";
			GameObject receiver = new GameObject("Receiver");
			Receiver counter = receiver.AddComponent<Receiver>();
			GameObject send = new GameObject("SendButton");
			send.AddComponent<DefaultPreviewButton>();
			SASendMessageOnClick message = send.AddComponent<SASendMessageOnClick>();
			message.Reciver = receiver;
			message.MethodName = "Count";

			// SendMessage on OnMouseUpAsButton stands in for a click. One object loads levelName,
			// and the other calls MethodName on Reciver.
			go.SendMessage("OnMouseUpAsButton", SendMessageOptions.DontRequireReceiver);
			send.SendMessage("OnMouseUpAsButton", SendMessageOptions.DontRequireReceiver);

			Assert.Equal("SAClickLevel", Application.loadedLevelName);
			Assert.Equal(1, counter.count);
			Object.DestroyImmediate(go);
			Object.DestroyImmediate(send);
			Object.DestroyImmediate(receiver);
		}

		[Fact]
		public void AnInfiniteListReusesItsFewItemViewsAsItScrolls()
		{
			GameObject view = new GameObject("ScrollView");
			view.AddComponent<RectTransform>().sizeDelta = new Vector2(100, 100);
			ScrollRect scroll = view.AddComponent<ScrollRect>();
			GameObject content = new GameObject("Content");
			// Content stays inactive until every list setting is in place, and it is activated
			// only after ChildCount.
			content.SetActive(false);
			RectTransform contentRect = content.AddComponent<RectTransform>();
			contentRect.SetParent(view.transform, false);
			contentRect.pivot = new Vector2(0, 1);
			contentRect.anchoredPosition = new Vector2(-50, 50);
			GameObject prefab = new GameObject("Row", typeof(RectTransform));
			GameObject label = new GameObject("Label");
			label.transform.SetParent(prefab.transform, false);
			prefab.AddComponent<InfiniteLayoutGroupTestItem>().text = label.AddComponent<Text>();
			InfiniteLayoutGroup list = content.AddComponent<InfiniteLayoutGroup>();
			InfiniteLayoutGroupTestPanel panel = view.AddComponent<InfiniteLayoutGroupTestPanel>();
			list.ChildPerfab = prefab;
			list.OnChildIndexChanged.AddListener(panel.SetItemData);
			list.ChildSize = new Vector2(100, 40);
			list.Constraint = InfiniteLayoutGroup.ConstraintEnum.FixedColumnCount;
			list.ChildCount = 20;
			content.SetActive(true);

			// Two frames pass before the first read. With a 100-high view and 40-high rows there
			// are four item views, and one of them has no label yet.
			FrameLoop.Step();
			FrameLoop.Step();
			List<string> shown = Labels(content);

			// Moving content and the scroll position to the middle makes the same four views show
			// rows 10–13.
			contentRect.anchoredPosition = new Vector2(-50, 450);
			scroll.normalizedPosition = new Vector2(0, 0.5f);
			FrameLoop.Step();
			List<string> scrolled = Labels(content);

			Assert.Equal(4, content.transform.childCount);
			Assert.Equal(new[] { "1", "2", "3" }, shown.FindAll(t => t != null).ToArray());
			// Reused views do not keep row order among the children, so the labels are sorted
			// before comparing.
			scrolled.Sort(string.CompareOrdinal);
			Assert.Equal(new[] { "10", "11", "12", "13" }, scrolled);
			// Only clones get labels, and the prefab's own Text stays null.
			Assert.Null(label.GetComponent<Text>().text);
			Object.DestroyImmediate(view);
			Object.DestroyImmediate(prefab);
		}

		/// <summary>
		/// Reads each child's Label text in transform order. A child without a Label child would
		/// throw.
		/// </summary>
		private static List<string> Labels(GameObject content)
		{
			List<string> labels = new List<string>();
			foreach (Transform child in content.transform)
			{
				labels.Add(child.Find("Label").GetComponent<Text>().text);
			}
			return labels;
		}

		[Fact]
		public void TheJsonExampleConvertsItsJsonIntoArraysDictionariesEnumsAndItsClass()
		{
			System.IO.StringWriter log = new System.IO.StringWriter();
			System.IO.TextWriter console = System.Console.Out;
			// Console output is redirected into log so the example's printed values can be
			// checked. The finally block restores Console.Out even if the step throws.
			System.Console.SetOut(log);
			GameObject go = new GameObject("JsonExample");
			try
			{
				go.AddComponent<JsonExample>();
				FrameLoop.Step();
			}
			finally
			{
				System.Console.SetOut(console);
				Object.DestroyImmediate(go);
			}

			string text = log.ToString();
			Assert.Contains("stringArray length: 4", text);
			Assert.Contains("dict2[\"a\"]: True", text);
			Assert.Contains("enumArray: DD,CC,BB,BB,AA", text);
			Assert.Contains("t.e.j: world", text);
			Assert.Contains("t.f[2].k: False", text);
			Assert.Contains("t.g: 1234.567", text);
		}

		/// <summary>
		/// An empty BaseStage subclass gives the test a stage component to put under the Canvas.
		/// </summary>
		private class ExampleStage : BaseStage
		{
		}

		[Fact]
		public void TheStageExampleBindsTheScenesStagesAndChangesToItsScene()
		{
			// The example finds the scene's Canvas by name: a Canvas another test left goes first.
			for (GameObject left = GameObject.Find("Canvas"); left != null; left = GameObject.Find("Canvas"))
			{
				Object.DestroyImmediate(left);
			}
			GameObject canvas = new GameObject("Canvas");
			GameObject stage1 = new GameObject("Stag1");
			stage1.transform.SetParent(canvas.transform);
			ExampleStage first = stage1.AddComponent<ExampleStage>();
			GameObject stage2 = new GameObject("Stag2");
			stage2.transform.SetParent(canvas.transform);
			ExampleStage second = stage2.AddComponent<ExampleStage>();
			GameObject go = new GameObject("StageExample");
			StageExample example = go.AddComponent<StageExample>();

			FrameLoop.Step();

			// After one frame the stages under Stag1 and Stag2 are registered as SID.Stage1 and
			// SID.Stage2.
			Assert.Same(first, StageManager.GetStage(SID.Stage1));
			Assert.Same(second, StageManager.GetStage(SID.Stage2));

			example.changeScene();

			// RunUntil steps frames, with 5 as its limit, until the scene named Sprite_Test2 is
			// loaded.
			Assert.True(FrameLoop.RunUntil(() => Application.loadedLevelName == "Sprite_Test2", 5));
			Object.DestroyImmediate(go);
			Object.DestroyImmediate(canvas);
		}

		private class Receiver : MonoBehaviour
		{
			public int count;

			/// <summary>
			/// The method is private, and SendMessage reaches it by name.
			/// </summary>
			private void Count()
			{
				count++;
			}
		}
	}
}

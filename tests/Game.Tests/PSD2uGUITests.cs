using PSD2uGUI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class PSD2uGUITests
	{
		private static void AddSprite(SpriteContainer sprites, string file)
		{
			Texture2D texture = new Texture2D(4, 4, TextureFormat.RGBA32, false);
			Sprite sprite = Sprite.Create(texture, new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
			sprite.name = file;
			sprites.addSprite(file, sprite);
		}

		private static void AssertRect(RectTransform rt, Vector2 anchorMin, Vector2 anchorMax, Vector2 size, Vector2 pos)
		{
			Assert.NotNull(rt);
			Assert.Equal(anchorMin, rt.anchorMin);
			Assert.Equal(anchorMax, rt.anchorMax);
			Assert.Equal(new Vector2(0.5f, 0.5f), rt.pivot);
			Assert.Equal(size, rt.sizeDelta);
			Assert.Equal(pos, rt.anchoredPosition);
		}

		[Fact]
		public void Build2DPreviewBuildsTheControlsOfTheLayers()
		{
			int screenWidth = Screen.width, screenHeight = Screen.height;
			try
			{
				// A 1600 x 800 design on a 1200 x 600 screen: everything is scaled by 0.75.
				Importer.resX = 1600;
				Importer.resY = 800;
				Importer.fileFormat = "PNG";
				Screen.width = 1200;
				Screen.height = 600;

				SpriteContainer sprites = new SpriteContainer();
				AddSprite(sprites, "btn_play.png");
				AddSprite(sprites, "logo.png");
				AddSprite(sprites, "menu_bg.png");

				Layer[] layers = new Layer[]
				{
					new LayerSet("Play:button",
						new Layer("btn_play", 600, 500, 400, 100),
						new LayerSet("Label:text:fontsize=32",
							new Layer("Play", 700, 520, 200, 60))),
					new LayerSet("Title:text:fontsize=40:align=l",
						new Layer("Home", 100, 100, 200, 50)),
					new Layer("Logo:x=200:y=200:tag=Respawn", 0, 0, 400, 200),
					new LayerSet("Background:panel",
						new Layer("menu_bg", 0, 0, 1600, 800)),
				};

				UGUIBuilder builder = new UGUIBuilder(100, 1, 7, false, sprites);
				Assert.True(builder.build2DPreview(layers, builder.root));

				GameObject canvasGO = builder.root;
				Assert.Equal("Canvas", canvasGO.name);
				Assert.Null(canvasGO.transform.parent);
				Canvas canvas = canvasGO.GetComponent<Canvas>();
				Assert.Equal(RenderMode.ScreenSpaceOverlay, canvas.renderMode);
				Assert.True(canvas.pixelPerfect);
				Assert.NotNull(canvasGO.GetComponent<GraphicRaycaster>());

				// Built from the last layer to the first, so the bottom layer is the first child.
				Assert.Equal(4, canvasGO.transform.childCount);
				Transform background = canvasGO.transform.GetChild(0);
				Transform logo = canvasGO.transform.GetChild(1);
				Transform title = canvasGO.transform.GetChild(2);
				Transform play = canvasGO.transform.GetChild(3);
				Assert.Equal(new[] { "Background", "Logo", "Title", "Play" }, new[] { background.name, logo.name, title.name, play.name });

				// The panel stretches over the canvas with its first layer as image.
				AssertRect(background as RectTransform, Vector2.zero, Vector2.one, Vector2.zero, Vector2.zero);
				Assert.Equal("menu_bg.png", background.GetComponent<Image>().sprite.name);

				// A plain layer is an image: the x and y tags replace its position, the tag is set.
				// Centre (400, 300) of 1600 x 800 is (0.25, 0.625) from the bottom-left: -300, 75.
				AssertRect(logo as RectTransform, new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f), new Vector2(300, 150), new Vector2(-300, 75));
				Image logoImage = logo.GetComponent<Image>();
				Assert.Equal("logo.png", logoImage.sprite.name);
				Assert.Equal(Image.Type.Sliced, logoImage.type);
				Assert.Equal("Respawn", logo.gameObject.tag);

				// A text set: its first layer's name is the text. The width is estimated as 4
				// characters * 40 / 1.4 = 114.3 px, the height is the font size; both are scaled
				// and rounded up, plus 5 px of height.
				AssertRect(title as RectTransform, new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f), new Vector2(86, 35), new Vector2(-482, 210));
				Text titleText = title.GetComponent<Text>();
				Assert.Equal("Home", titleText.text);
				Assert.Equal(30, titleText.fontSize);
				Assert.Equal(TextAnchor.MiddleLeft, titleText.alignment);
				Assert.Null(title.GetComponent<Image>());

				// A button: the image layer's sprite on the button object, the label stretched over
				// it. The centre y 550 gives 187.5 - 300 = -112.5, rounded up to -112.
				AssertRect(play as RectTransform, new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f), new Vector2(300, 75), new Vector2(0, -112));
				Image playImage = play.GetComponent<Image>();
				Assert.Equal("btn_play.png", playImage.sprite.name);
				Assert.Same(playImage, play.GetComponent<Button>().image);
				Assert.Equal(1, play.childCount);
				Transform label = play.GetChild(0);
				Assert.Equal("Label", label.name);
				AssertRect(label as RectTransform, Vector2.zero, Vector2.one, Vector2.zero, Vector2.zero);
				Text labelText = label.GetComponent<Text>();
				Assert.Equal("Play", labelText.text);
				Assert.Equal(24, labelText.fontSize);
				Assert.Equal(TextAnchor.MiddleCenter, labelText.alignment);

				// The label's set is one level deep, so its z is 1 * 1 / 10.
				Assert.Equal(0f, play.position.z);
				Assert.Equal(0.1f, label.position.z);
			}
			finally
			{
				Screen.width = screenWidth;
				Screen.height = screenHeight;
				UnityEngine.Object.DestroyImmediate(GameObject.Find("Canvas"));
			}
		}

		[Fact]
		public void ParserReadsTheNameTheTokenAndTheTags()
		{
			DataParser dp = new DataParser();

			// The first part is the name; a part without '=' is the token, read in lower case,
			// as are the keys and the role. Spaces around the parts don't count.
			dp.parse(100, 50, " Play Button : BUTTON : From=List : Tag=Player : ALIGN=R ");
			Assert.Equal("Play Button", dp.name());
			Assert.Equal("button", dp.token());
			Assert.Equal("list", dp.from());
			Assert.Equal("Player", dp.tag());
			Assert.Equal("R", dp.alignment());

			// A name without tags is all name.
			dp.clear();
			dp.parse(100, 50, "menu_bg");
			Assert.Equal("menu_bg", dp.name());
			Assert.Equal("", dp.token());

			// setName replaces the name only.
			dp.clear();
			dp.parse(100, 50, "Play:button");
			dp.setName("btn_play");
			Assert.Equal("btn_play", dp.name());
			Assert.Equal("button", dp.token());
		}

		[Fact]
		public void ParserReadsNumbersAndPercentSizes()
		{
			DataParser dp = new DataParser();

			dp.parse(200, 80, "Box:x=10:y=20.5:w=300:h=40:size=12.5:fontsize=24");
			Assert.Equal(10f, dp.posX());
			Assert.Equal(20.5f, dp.posY());
			Assert.Equal(300f, dp.width());
			Assert.Equal(40f, dp.height());
			Assert.Equal(12.5f, dp.size());
			Assert.Equal(24, dp.fontSize());

			// A percent width or height is taken from the layer size handed to parse.
			dp.clear();
			dp.parse(200, 80, "Box:w=50%:h=25 %");
			Assert.Equal(100f, dp.width());
			Assert.Equal(20f, dp.height());
		}

		[Fact]
		public void ParserDefaultsAndClear()
		{
			DataParser dp = new DataParser();

			Assert.Equal("", dp.name());
			Assert.Equal("", dp.token());
			Assert.Equal("", dp.from());
			Assert.Equal("Untagged", dp.tag());
			Assert.Equal("c", dp.alignment());
			Assert.Equal(14, dp.fontSize());
			Assert.Equal(new[] { 0f, 0f, 0f, 0f, 0f }, new[] { dp.width(), dp.height(), dp.posX(), dp.posY(), dp.size() });

			// parse sets only what the name holds: without clear, values carry over.
			dp.parse(100, 50, "A:panel:w=30:from=toggle:tag=Player:fontsize=20");
			dp.parse(100, 50, "B:h=10");
			Assert.Equal("B", dp.name());
			Assert.Equal("panel", dp.token());
			Assert.Equal(30f, dp.width());
			Assert.Equal(10f, dp.height());

			dp.clear();
			Assert.Equal("", dp.name());
			Assert.Equal("", dp.token());
			Assert.Equal("", dp.from());
			Assert.Equal("Untagged", dp.tag());
			Assert.Equal(14, dp.fontSize());
			Assert.Equal(0f, dp.width());
			Assert.Equal(0f, dp.height());
		}

		[Fact]
		public void ParserSkipsWhatItCannotRead()
		{
			DataParser dp = new DataParser();

			// A second token, an unknown key, a bad number and empty parts are skipped; the rest
			// is read.
			dp.parse(100, 50, "A:button:panel:w=abc:color=red::h=7:x=5%");
			Assert.Equal("A", dp.name());
			Assert.Equal("button", dp.token());
			Assert.Equal(0f, dp.width());
			Assert.Equal(7f, dp.height());
			Assert.Equal(0f, dp.posX());
		}
	}
}

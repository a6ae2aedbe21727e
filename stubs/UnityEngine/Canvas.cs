// Stand-in for UnityEngine's Camera, Canvas, CanvasRenderer, Sprite, TextAnchor and RenderMode: values only, nothing is drawn.
namespace UnityEngine
{
	public enum RenderMode
	{
		ScreenSpaceOverlay = 0,
		ScreenSpaceCamera = 1,
		WorldSpace = 2,
	}

	public enum TextAnchor
	{
		UpperLeft = 0,
		UpperCenter = 1,
		UpperRight = 2,
		MiddleLeft = 3,
		MiddleCenter = 4,
		MiddleRight = 5,
		LowerLeft = 6,
		LowerCenter = 7,
		LowerRight = 8,
	}

	public class Camera : Behaviour
	{
		private static Camera _main;

		/// <summary>
		/// The scene's camera, made on first use, the size of the screen.
		/// </summary>
		public static Camera main
		{
			get
			{
				if (_main == null)
				{
					_main = new GameObject("Main Camera").AddComponent<Camera>();
					_main.tag = "MainCamera";
				}
				return _main;
			}
		}

		/// <summary>
		/// Nothing is rendered, so a screen point is its own place in the world.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return position;
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(position, new Vector3(0, 0, 1));
		}

		public float orthographicSize { get; set; }

		public int pixelWidth
		{
			get { return Screen.width; }
		}

		public int pixelHeight
		{
			get { return Screen.height; }
		}
	}

	[RequireComponent(typeof(RectTransform))]
	public sealed class Canvas : Behaviour
	{
		public bool pixelPerfect { get; set; }

		public RenderMode renderMode { get; set; }
	}

	public sealed class CanvasRenderer : Component
	{
		private float _alpha = 1f;

		public void SetAlpha(float alpha)
		{
			_alpha = alpha;
		}

		public float GetAlpha()
		{
			return _alpha;
		}
	}

	/// <summary>
	/// A sprite: here a blank placeholder of the texture it was made from.
	/// </summary>
	public sealed class Sprite : Object
	{
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { texture = texture };
		}

		public Texture2D texture { get; internal set; }
	}
}

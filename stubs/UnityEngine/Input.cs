// Stand-in for UnityEngine's Input, Physics, Gizmos and Caching: no device, no physics scene, no editor drawing and no download cache here.
namespace UnityEngine
{
	public static class Input
	{
		public static Vector3 mousePosition
		{
			get { return Vector3.zero; }
		}

		/// <summary>
		/// No pointer device: no button is ever pressed.
		/// </summary>
		public static bool GetMouseButtonDown(int button)
		{
			return false;
		}
	}

	public struct RaycastHit
	{
		public Transform transform { get; internal set; }

		public Collider collider { get; internal set; }
	}

	public static class Physics
	{
		/// <summary>
		/// There are no colliders to hit.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			return false;
		}
	}

	public static class Gizmos
	{
		public static Color color { get; set; }

		public static void DrawLine(Vector3 from, Vector3 to)
		{
		}

		public static void DrawIcon(Vector3 center, string name)
		{
		}
	}

	public static class Caching
	{
		/// <summary>
		/// Downloads are not cached here, so there is nothing to clean.
		/// </summary>
		public static bool CleanCache()
		{
			return true;
		}
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}
}

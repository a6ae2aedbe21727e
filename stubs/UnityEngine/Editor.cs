// Stand-in for UnityEditor's Selection: the editor's current selection.
namespace UnityEditor
{
	using UnityEngine;

	public static class Selection
	{
		public static GameObject activeGameObject { get; set; }

		public static Transform activeTransform
		{
			get { return activeGameObject == null ? null : activeGameObject.transform; }
			set { activeGameObject = value == null ? null : value.gameObject; }
		}
	}
}

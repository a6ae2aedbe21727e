// Stand-in for UnityEngine.CanvasGroup: holds its alpha and whether it takes clicks.
namespace UnityEngine
{
	public sealed class CanvasGroup : Behaviour
	{
		public CanvasGroup()
		{
			alpha = 1f;
			interactable = blocksRaycasts = true;
		}

		public float alpha { get; set; }

		public bool interactable { get; set; }

		public bool blocksRaycasts { get; set; }

		public bool ignoreParentGroups { get; set; }
	}
}

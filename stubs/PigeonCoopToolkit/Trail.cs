// Stand-in for PigeonCoopToolkit's trail effect: nothing is drawn.
using UnityEngine;

namespace PigeonCoopToolkit.Effects.Trails
{
	public class PCTrailRendererData
	{
		public float Lifetime = 1f;
	}

	public class Trail : MonoBehaviour
	{
		public PCTrailRendererData TrailData = new PCTrailRendererData();

		public void ResetTrail()
		{
		}
	}
}

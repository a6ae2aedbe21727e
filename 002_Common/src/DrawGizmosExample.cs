/*
 * Draws an editor icon at the object and, if displayGrid is set, a grid of lines on the z=0 plane
 * spanning the configured cell range.
 */
using UnityEngine;

public class DrawGizmosExample : MonoBehaviour {
	public bool displayGrid = true;
	public int gridLeft = -4;
	public int gridRight = 4;
	public int gridDown = -4;
	public int gridUp = 4;
	public Color gridLineColor = new Color(0.7f, 0.7f, 0.7f);
	
	void OnDrawGizmos() {
		Gizmos.DrawIcon(transform.position, "GizmosExample.png");
		
		if (displayGrid) {
			if (gridUp < gridDown || gridLeft > gridRight){
				Debug.Log("Grid Limit Error!!");
				return;
			}
			
			// Lines sit half a unit outside the limits so that each integer coordinate is a cell
			// centre: -4..4 gives lines at -4.5..4.5, ten each way.
			float upLimit = gridUp + 0.5f; 
			float downLimit = gridDown - 0.5f;
			float leftLimit = gridLeft - 0.5f;
			float rightLimit = gridRight + 0.5f;
			
			Gizmos.color = gridLineColor;
			for (float y = upLimit; y >= downLimit; --y) {
				Gizmos.DrawLine(new Vector3(leftLimit, y, 0.0f), new Vector3(rightLimit, y, 0.0f));
			}
			
			for (float x = leftLimit; x <= rightLimit; ++x) {
				Gizmos.DrawLine(new Vector3(x, upLimit, 0.0f), new Vector3(x, downLimit, 0.0f));
			}
		}
	}
}

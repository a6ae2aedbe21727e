/*
 * Scales the object uniformly so its PreviewScreenUtil bounds width equals XMaxSize percent of the
 * screen width, every FixedUpdate unless calulateStartOnly is set.
 */
using UnityEngine;

public class XScaleModifayer : MonoBehaviour {


	public bool scaleDownOnly = false;
	public bool calulateStartOnly = false;
	public float XMaxSize = 10f;

	// Use this for initialization
	void Awake () {
		Calculate ();
	}


	void FixedUpdate () {
		if(!calulateStartOnly) {
			Calculate();
		}
	}


	public void Calculate () {


		Rect gameObjectRect = PreviewScreenUtil.getObjectBounds(gameObject);
		// A screen 800 pixels wide with XMaxSize 10 gives 80, so an object 40 wide doubles its
		// scale.
		float newXScale = UnityEngine.Screen.width / 100f * XMaxSize;

		if(gameObjectRect.width < newXScale) {
			if(scaleDownOnly) {
				return;
			}
		}


		float newScale = newXScale / gameObjectRect.width;


		transform.localScale = transform.localScale * newScale ;


	}
}

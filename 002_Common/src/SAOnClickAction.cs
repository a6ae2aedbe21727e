/*
 * Base for click behaviours: in Awake it subscribes OnClick to the click event of a
 * DefaultPreviewButton on the same object, if there is one.
 */
using UnityEngine;

public abstract class SAOnClickAction : MonoBehaviour {

	protected abstract void OnClick ();

	void Awake () {
		
		DefaultPreviewButton button =  this.GetComponent<DefaultPreviewButton>();
		if(button != null) {
			button.addEventListener( "click", OnClick );
		}
		
	}

}

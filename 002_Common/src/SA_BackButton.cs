/*
 * Back button that persists across scenes and hides itself in the first scene it saw. In any other
 * scene, clicking it loads that first scene.
 */
using UnityEngine;


public class SA_BackButton : DefaultPreviewButton {
	public static string firstLevel = string.Empty;

	// Use this for initialization
	void Start () {

		// The static firstLevel is set by the first instance, so any later copy, such as one
		// created when the first scene loads again, destroys itself.
		if(firstLevel != string.Empty) {
			Destroy(gameObject);
			return;
		}

		DontDestroyOnLoad(gameObject);
		
		if(firstLevel == string.Empty) {
			firstLevel = Application.loadedLevelName;
		}
	}
	
	void FixedUpdate () {
		
		if(Application.loadedLevelName.Equals(firstLevel)) {
			GetComponent<Renderer>().enabled = false;
			GetComponent<Collider>().enabled = false;
		} else {
			GetComponent<Renderer>().enabled = true;
			GetComponent<Collider>().enabled = true;
		}
		
	}



	protected override void OnClick () {

		base.OnClick();
		GoBack();
	}

	void GoBack () {
		SALevelLoader.instance.LoadLevel(firstLevel);

	}
	
}

/*
 * Gets and sets the renderer's main texture on its own copy of the material.
 */
using UnityEngine;

public class SA_Texture : MonoBehaviour {

	// Use this for initialization
	void Awake () {
		// Assigning a fresh copy keeps texture edits limited to this renderer.
		GetComponent<Renderer>().material = new Material (GetComponent<Renderer>().material);
	}
	
	public Texture texture {
		get {
			return GetComponent<Renderer>().material.mainTexture;
		}
		
		set {
			GetComponent<Renderer>().material.mainTexture = value;
		}
	}
}

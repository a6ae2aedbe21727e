/*
 * Reads text from the first TextMesh on this object or its children, and writes text to every such
 * TextMesh. With none present, reading gives an empty string and writing does nothing.
 */
using UnityEngine;

public class SA_Label : MonoBehaviour {

	public string text {
		get {
			
			if(gameObject == null) {
				return string.Empty;
			}
			
			TextMesh text_mesh = gameObject.GetComponentInChildren<TextMesh>();
			if(text_mesh != null) {
				return text_mesh.text;
			}

			return string.Empty;
		}

		set {
			
			if(gameObject == null) {
				return;
			}
			
			//Default unity text mesh
			TextMesh[] text_meshes =  gameObject.GetComponentsInChildren<TextMesh>();
			foreach(TextMesh text_mesh in text_meshes) {
				if(text_mesh != null) {
					text_mesh.text = value;
				}
			}
						
		}

	
	}


}

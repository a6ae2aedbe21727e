/*
 * The static text property finds the scene's SA_StatusBar on each access. Setting it writes title
 * and shadow together; with no bar present, reading returns an empty string and setting is
 * ignored.
 */
using UnityEngine;

public class SA_StatusBar : MonoBehaviour {

	public TextMesh title;
	public TextMesh shadow;

	public void SetText(string text) {
		title.text = text;
		shadow.text = text;
	}

	public static string text {
		get {
			
			SA_StatusBar bar = GameObject.FindObjectOfType<SA_StatusBar>();

			if(bar == null) {
				return string.Empty;
			}

			return bar.title.text;
		}

		set {

			SA_StatusBar bar = GameObject.FindObjectOfType<SA_StatusBar>();
			
			if(bar == null) {
				return;
			}
			
			bar.SetText(value);
		}
		
		
	}
}

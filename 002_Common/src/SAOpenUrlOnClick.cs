/*
 * On click, opens the configured url with Application.OpenURL.
 */
using UnityEngine;

public class SAOpenUrlOnClick : SAOnClickAction {

	public string url;

	protected override void OnClick (){
		Application.OpenURL(url);
	}


}

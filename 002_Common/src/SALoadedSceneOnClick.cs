/*
 * On click, loads the scene named in levelName through the shared SALevelLoader.
 */
using UnityEngine;

public class SALoadedSceneOnClick : SAOnClickAction {
	
	public string levelName;

	protected override void OnClick (){
		SALevelLoader.instance.LoadLevel (levelName);
	}

}

/*
 * Row with a remove button and title and name texts for one position; Remove and UpdateItem both
 * have empty bodies.
 */
using Common.Settings;
using Engine;
using Engine.Utility;
using Common.Data;
using UnityEngine.UI;
using Engine.Net;

public class PositionDetailItem : UnityEngine.MonoBehaviour {

	public Button _btnRemove;
	public Text _txtTitle;
	public Text _txtName;

	public void Remove(){

	}

	public void UpdateItem(){
				
	}
}

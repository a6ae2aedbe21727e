/*
 * On click, sends MethodName to Reciver, and does nothing if no handler exists.
 */
using UnityEngine;

public class SASendMessageOnClick : SAOnClickAction {
	
	public GameObject Reciver;
	public string MethodName;

	protected override void OnClick (){
		Reciver.SendMessage(MethodName, SendMessageOptions.DontRequireReceiver);
	}
	
}

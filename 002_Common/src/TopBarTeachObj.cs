/*
 * Top-bar tutorial button that forwards a click up the hierarchy as OnSendTopBarTeachMessage, with
 * no receiver required.
 */
using UnityEngine;

public class TopBarTeachObj : BaseTopBarObj {

    public override TopBarObj Type {
        get {
            return TopBarObj.TopBarTeachObj;
        }
    }

    public void OnSendTopBarTeach() {
        SendMessageUpwards("OnSendTopBarTeachMessage", SendMessageOptions.DontRequireReceiver);
    }
}

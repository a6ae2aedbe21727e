/*
 * Back and home buttons. They send named messages up the hierarchy, where TopBar's handlers load
 * the previous scene or the main menu. If there is no receiver, nothing happens.
 */
using UnityEngine;
public class TopBarReturnObj : BaseTopBarObj
{
    public override TopBarObj Type { get { return TopBarObj.TopBarReturnObj; } }

    // 回傳給TopBar的方法
    public void OnSendTopBarBack()
    {
        SendMessageUpwards("OnSendTopBarBackMessage", SendMessageOptions.DontRequireReceiver);
    }

    public void OnSendTopBarHome()
    {
        SendMessageUpwards("OnSendTopBarHomeMessage", SendMessageOptions.DontRequireReceiver);
    }
}

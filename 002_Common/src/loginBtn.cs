/*
 * A login button that shows a member name on its child Text and, when pressed, sends the name
 * upward as OnSendLoginMessage; a missing receiver is not an error.
 */
using UnityEngine;
using UnityEngine.UI;

public class loginBtn : MonoBehaviour
{
    public string MemberName { get; private set; }
    public void Initial(string memberName)
    {
        this.MemberName = memberName;
        this.transform.ExBindComponent<Text>("Text").text = this.MemberName;
    }
    public void OnSendLogin()
    {
        SendMessageUpwards("OnSendLoginMessage", new object[] { this.MemberName }, SendMessageOptions.DontRequireReceiver);
    }
}

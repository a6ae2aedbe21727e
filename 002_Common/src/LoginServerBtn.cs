/*
 * One entry in the server list: it holds a server id, shows that server's title, toggles a
 * selection mask and reports a click to its parent objects.
 */
using HeavyDutyInspector;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;

public class LoginServerBtn : MonoBehaviour
{
    public int ServerID { get; private set; }

    /// <summary>
    /// 伺服器名稱
    /// </summary>
	[Comment("伺服器名稱", CommentType.Info)]
    public Text UIServerName;

    /// <summary>
    /// 伺服器選取遮罩
    /// </summary>
	[Comment("伺服器選取遮罩", CommentType.Info)]
    public GameObject UIMask;

    /// <summary>
    /// 初始化伺服器按鈕名稱
    /// </summary>
    /// <param name="id"></param>
    public void Initial(int id)
    {
        ServerID = id;
        // The title comes from SBSettings.ServerList, so the id must be listed there.
        UIServerName.text = Common.Settings.SBSettings.ServerList[ServerID].Title;
    }

    /// <summary>
    /// 顯示被選取
    /// </summary>
    public void Show()
    {
        UIMask.SetActive(true);
    }

    /// <summary>
    /// 未選取遮罩關閉
    /// </summary>
    public void Hide()
    {
        UIMask.SetActive(false);
    }

    /// <summary>
    /// 選擇伺服器
    /// </summary>
    public void OnSendSelectServer()
    {
        // Passes the id upward in a one-element array to
        // LoginController.OnSendSelectServerMessage; with no receiver above, nothing happens.
        SendMessageUpwards("OnSendSelectServerMessage", new object[1] { ServerID }, SendMessageOptions.DontRequireReceiver);
    }
}

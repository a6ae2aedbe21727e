/*
 * Serial code redemption tab: the confirm button is enabled only while the input has text, and
 * OnEnter sends that text to the server in an RID725Request and reports the outcome.
 */
using HeavyDutyInspector;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Engine.Net;
using Engine;
using Common.Settings;
using Engine.Stage;
using Engine.Message;

public class SettingReceive : MonoBehaviour {

    [Comment("輸入框")]
    public InputField UIInput;
    [Comment("確認紐")]
    public Button ButtonEnter;

    private void OnEnable()
    {
        // Each time the tab opens it starts empty with confirm disabled, which matches the
        // OnTyping rule.
        UIInput.text = string.Empty;
        ButtonEnter.interactable = false;
    }

    public void OnEnter()
    {
        DebugEx.Log("輸入序號 : " + UIInput.text);
        CoroutineEx.StartCoroutine(SendSerial(UIInput.text));
    }

    public void OnTyping()
    {
        if(UIInput.text == string.Empty)
        {
            ButtonEnter.interactable = false;
        }
        else
        {
            ButtonEnter.interactable = true;
        }
    }

    public IEnumerator SendSerial(string serial)
    {
        DebugEx.Log("SendRID725 : 序號領取");
        RID725Request req = new RID725Request(serial);
        yield return NetManager.Send(req);

        if (req.Result == null)
        {
            DebugEx.LogError("rid725 is NULL");
            yield break;
        }

        DebugEx.Log("收到rid725回傳資料: " + "status:" + req.Status + "data:" + req.Result.ToString());
        // Only a successful claim clears the input; after a failure the text stays so it can be
        // corrected. Statuses 11 and 12 each show their own message.
        if (req.Status == 0)
        {
            UIInput.text = string.Empty;
            MessageManager.YesMessage(SBSettings.String[5603].Msg);
        }
        else
        {
            switch (req.Status)
            {
                case 11:
                    MessageManager.YesMessage(SBSettings.String[5604].Msg);
                    break;
                case 12:
                    MainControl.ShowNetErrorMsg("帳號已領取過該活動虛寶");
                    break;
            }
        }
    }
}

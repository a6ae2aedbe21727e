/*
 * Adviser dialog shown during the tutorial: it displays the adviser picture and text, forwards
 * mask clicks to the btnClick callback, and offers yes/no buttons that start the full or skipped
 * guide.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Common.Settings;
using static Common.Data.Datas;
using Engine.Net;
using Guide;
using Engine.Datas;
using Engine.Stage;

public class GuideDialog : MonoBehaviour
{
    public GameObject Btn_yes;
    public GameObject Btn_no;
    public Text TalkTxt;
    public RawImage Trainer;
		
    private bool maskButton;

    public Image Img_arror;

    public GameObject Btn_skip;

    public System.Action btnClick;

    /// <summary>
    /// mask decides whether clicking the dialog calls btnClick; showing also starts an asynchronous
    /// load of the adviser picture.
    /// </summary>
    public void showPanel(bool value, bool mask = true, bool yesNo = false)
    {
        gameObject.SetActive(value);
        Btn_yes.SetActive(yesNo);
        Btn_no.SetActive(yesNo);
        maskButton = mask;

        if (value)
        {
            CoroutineEx.StartCoroutine(createAssistantImg());
        }
    }

    public bool skipButtonStatus
    {
        set { Btn_skip.SetActive(value); }
    }

    private IEnumerator createAssistantImg()
    {
        string key = SBSettings.Adviser[UserData.Assistant].PicPath;
        TextureDataRequest req = new TextureDataRequest(key, 1);
        yield return CoroutineEx.StartCoroutine(DatasManager.Load(req, StorageType.WeakSave, false));
        Trainer.texture = (Texture)req.MainData;
    }

    public void setAssistantText(string str, bool arror = true, TextAnchor align = TextAnchor.MiddleLeft)
    {
        this.TalkTxt.text = str;
        this.Img_arror.gameObject.SetActive(arror);
        this.TalkTxt.alignment = align;
    }

    public void onclick_Mask()
    {
        AudioManagerEx.Play(AudioID.Click1);
        // The click sound plays even when mask clicks are disabled.
        if (!maskButton)
            return;

        if (btnClick != null)
        {
            btnClick();
        }
    }

    public void onclickYes()
    {
        AudioManagerEx.Play(AudioID.Click1);
        goToGuide(TutorialType.ALL);
    }

    public void onclickNo()
    {
        AudioManagerEx.Play(AudioID.Click1);
        goToGuide(TutorialType.SKIP);
    }

    private void goToGuide(TutorialType value)
    {
        // Frees the adviser picture and destroys this dialog before reopening the guide with the
        // chosen type, which ShowStage reads as ALL or SKIP.
        DatasManager.RemoveStorage(SBSettings.Adviser[UserData.Assistant].PicPath);
        showPanel(false,false);
        Destroy(gameObject);
        CoroutineEx.StartCoroutine(MainMenuController.ShowTheme(SID.GuideController, new object[] { value }));
    }
}

/*
 * Dialog for founding a corps. Show fills the title, description and cost from CorpsDefinition. It
 * colours the cost and enables OK only when the user's money covers it, and it creates the name
 * input once. OnCheckCorpsName checks the typed name's length, dirty words and special symbols
 * before starting CorpsControl.CreateLeague with it.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class CreateCorpsMsg : MonoBehaviour
{
    public CorpsControl _corpsControler;
    public Text txtTitle;
    InputField UICorpsName;
    Text CorpsName;

    bool _hasCreateInputName;

    public Text txtDescription;
    public Text txtMoney;
    public Button _btnCancle;
    public Button _btnOK;
    public GameObject InputContainer;

    private Color Color_NOT_REACHED = ColorEx.GetColorFromRGB(220, 25, 25);//競團錢不足的標示色
    private Color Color_REACHED = ColorEx.GetColorFromRGB(54, 46, 43);//競團錢足夠的標示色

    public void DoesAllow()
    {

    }

    private void Initial()
    {
        txtTitle.text = Common.Settings.SBSettings.CorpsDefinition[70069].StrName;
        txtDescription.text = Common.Settings.SBSettings.CorpsDefinition[70068].StrName;

        int ConsumeMoney = Common.Settings.SBSettings.CorpsDefinition[3].Value;

        txtMoney.text = ConsumeMoney.ToString();
        // Equal counts as enough, so a cost of 500 with 500 money enables OK.
        bool isMoneyEnough = Common.Data.Datas.UserData.Money >= ConsumeMoney;
        txtMoney.color = isMoneyEnough ? Color_REACHED : Color_NOT_REACHED;
        _btnOK.interactable = isMoneyEnough;

        creteInputName();
    }

    public void Show()
    {
        Initial();
        gameObject.SetActive(true);
    }


    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 創造隊名輸入框
    /// </summary>
    private void creteInputName() 
    {
        // The flag stops repeated Show calls from adding a second input prefab to InputContainer.
        if (!_hasCreateInputName)
        {
            _hasCreateInputName = true;
            GameObject obj = Resources.Load("Create/Prefab/CreateNameInput", typeof(GameObject)) as GameObject;
            GameObject c = InputContainer.ExAddChild(obj);

            UICorpsName = c.GetComponent<InputField>();
            CorpsName = c.transform.FindChild("PlayerName").GetComponent<Text>();

            UICorpsName.transform.localPosition = new Vector2(0, 144);
            CorpsName.text = string.Empty;
        }
    }

    /// <summary>
    ///  用來檢查隊名
    /// </summary>
    public void OnCheckCorpsName()
    {
        string UseStirng = UICorpsName.text;

        // i holds the byte count before trimming, and the check below uses it. Any name over 16
        // bytes in the default encoding therefore shows the length message and is not sent.
        int i = System.Text.Encoding.Default.GetBytes(UseStirng).Length;

        // Drops one character at a time from the end until the text fits in 16 bytes.
        while (System.Text.Encoding.Default.GetBytes(UseStirng).Length > 16)
        {
            UseStirng = UseStirng.Remove(UseStirng.Length - 1, 1);
        }

        if (i > 16)
        {
            CommonMessage.createOkUI(Common.Settings.SBSettings.CorpsDefinition[70078].StrName, null);
            return;
        }

        // A non-empty name is rejected if it contains a dirty word or a special symbol. Otherwise
        // CreateLeague starts without being awaited.
        if (string.Empty != UseStirng)
        {
            if (Common.Settings.SBSettings.FilterZhTwList.checkDirtyWord(UseStirng) || UseStirng.ExIncludeSpecialSymbol())
            {
                CommonMessage.createOkUI(Common.Settings.SBSettings.String[(int)16021].Msg, null);
            }
            else
            {
                CoroutineEx.StartCoroutine(_corpsControler.CreateLeague(UseStirng));
            }

        }
        else
        {
            // An empty name puts string 1200 into the field, and CreateCorpsInput clears that text
            // on the next press.
            UICorpsName.text = Common.Settings.SBSettings.String[(int)1200].Msg;
            CommonMessage.createOkUI(Common.Settings.SBSettings.String[(int)16019].Msg, null);
        }
    }
}

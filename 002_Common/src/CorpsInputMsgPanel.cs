/*
 * Text entry popup for league messages. Show stores the mode, byte limit and message type and
 * opens the panel. OnEnter rejects text containing filtered words, then text whose encoded byte
 * count exceeds LimitMax; otherwise it starts ModifyLeagueMessage with the stored mode and type
 * and closes. Hide sets the mode back to Default_Message, a value Show refuses.
 */
using System;
using System.Text;
using Common.Settings;
using Engine;
using Engine.Utility;
using Common.Data;
using UnityEngine.UI;
using Engine.Net;

public class CorpsInputMsgPanel : UnityEngine.MonoBehaviour {

	private Crops_Input_Type Input_Mode = Crops_Input_Type.Default_Message; 
	private int LimitMax{
		get;
		set;
	}
	private int MsgType{
		get;
		set;
	}

	public Text _txtTitle;
	public Text _txtDescription;
	public InputField _txtMessage;

    public CorpsControl _corpsControler;

	public void Show ( string msg, int limitMax, Crops_Input_Type messageMode,int msgType,int character)
	{
		// Default_Message or 0 is rejected with only a log, and the panel is not activated.
		if (messageMode == Crops_Input_Type.Default_Message || messageMode == 0) {
			DebugEx.Log ("輸入面板Type 錯誤 !!");
			return ;
		}
		Input_Mode = messageMode;
		LimitMax = limitMax;
		MsgType = msgType;
		_txtMessage.text = msg;
		_txtTitle.text = StringExtension.ExCombineString(SBSettings.CorpsDefinition[70083].StrName,new object[]{ limitMax.ToString() });
		_txtDescription.text =StringExtension.ExCombineString(SBSettings.CorpsDefinition[70082].StrName,new object[]{ limitMax.ToString(), character.ToString() } );
		this.gameObject.SetActive (true);
	}

	private void CheckSentences(string message){
		
		if(SBSettings.FilterZhTwList.checkDirtyWord(message)){

			CommonMessage.createOkUI (SBSettings.String[16021].Msg);
			return;
		}

		if (OnCheckTextByte (message)) {
            CoroutineEx.StartCoroutine(_corpsControler.ModifyLeagueMessage(message, Input_Mode, MsgType));
            Hide();
		} else {
			CommonMessage.createOkUI (SBSettings.CorpsDefinition[70081].StrName);
		}

	}


    /// <summary>
    /// Counts bytes under Encoding.Default, not characters, so a character that encodes to several
    /// bytes uses several units of the limit. For example, with LimitMax 20, 20 bytes pass and 21
    /// fail.
    /// </summary>
    public bool OnCheckTextByte(string message)
    {
        int count = Encoding.Default.GetBytes(message).Length;

        if ( count > LimitMax )
            return false;
        return true;
    }
    public void OnEnter()
    {
		CheckSentences(_txtMessage.text);
    }
    public void Hide()
    {
        Input_Mode = Crops_Input_Type.Default_Message;
        this.gameObject.SetActive(false);
    }
}

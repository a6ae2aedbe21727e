/*
 * Handles the page where the player picks between two characters and enters a nickname. The choice
 * is stored as CreateController.SelectSexIndex and flips between 0 and 1 with modulo 2.
 * OnChangeSex flips the index and then plays UpdateInfo, which animates the newly selected
 * character in and the other one out, while _isAnimation blocks further changes for 0.5 seconds.
 * The name input prefab is created on first show. OnCheckNickName rejects empty, default, filtered
 * or symbol-containing text and otherwise passes the name to the controller's check.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;
using Common.Settings;
using Engine;
using Engine.Utility;
using Engine.Datas;
using Engine.Stage;

public class CreateSelectRole : BaseStage
{
    protected CreateController _createController = null;
    [HeavyDutyInspector.Comment("名稱(0:俠士,1:女傑)", HeavyDutyInspector.CommentType.Info)]
    public Image UIName = null;
    public Sprite[] NameSource = null;

    private InputField UIPlayerNickName;
    private Text PlayerName;

    [HeavyDutyInspector.Comment("角色簡介", HeavyDutyInspector.CommentType.Info)]
    public Text UIHistory = null;

    [HeavyDutyInspector.Comment("角色結構", HeavyDutyInspector.CommentType.Info)]
    public CreateRoleObj[] roles;

    /// <summary>
    /// Set by UpdateInfo for the whole of its 0.5 s wait; OnChangeSex ignores clicks while it is
    /// set.
    /// </summary>
    private bool _isAnimation = false;
    /// <summary>
    /// Ensures the name input prefab is instantiated only once, however often the stage is shown.
    /// </summary>
    private bool _hasCreateInputName = false;

    public override void AwakeStage()
    {
        _createController = Engine.Stage.StageManager.GetStage(SID.CreateController) as CreateController;

        if (_createController == null)
        {
            DebugEx.LogError("CreateSelectCard : CreateController is Not Find");
            return;
        }
        // The selection is reset to the first character each time this stage wakes.
        _createController.SelectSexIndex = 0;
    }

    public override IEnumerator ShowStage(SID fromSid, object[] param)
    {
        gameObject.SetActive(true);

        InitialInfo();
        yield break;
    }

    public override void EndStage(){}

    public override IEnumerator HideStage()
    {
        gameObject.SetActive(false);
        yield break;
    }

    private void InitialInfo()
    {
        int index = _createController.SelectSexIndex;
        // The other of the two characters: 0 gives 1, and 1 gives 0.
        int nextIndex = (_createController.SelectSexIndex + 1) % 2;
        roles[index].Idle();
        roles[nextIndex].IdleHide();

        showSexUI(index);

        // Only the first show loads and adds the prefab; later shows reuse UIPlayerNickName and
        // PlayerName.
        creteInputName();
    }

    private void creteInputName()
    {
        if (!_hasCreateInputName)
        {
            _hasCreateInputName = true;
            GameObject Prefab = Resources.Load("Create/Prefab/CreateNameInput", typeof(GameObject)) as GameObject;

            GameObject CreateInputName = gameObject.ExAddChild(Prefab);
            UIPlayerNickName = CreateInputName.GetComponent<InputField>();

            PlayerName = CreateInputName.transform.FindChild("PlayerName").GetComponent<Text>();
        }
    }

    private IEnumerator UpdateInfo(string way)
    {
        _isAnimation = true;
        // OnChangeSex has already flipped the index, so the current value is the character to show
        // and the other one is hidden.
        int showIndex = _createController.SelectSexIndex;
        int hideIndex = (_createController.SelectSexIndex + 1) % 2;
        showSexUI(showIndex);
        // With "L" both characters use the L move variants and the leaving character is passed
        // first to the ordering call; any other value uses the plain variants with the arriving
        // character passed first.
        if (way == "L")
        {
            roles[hideIndex].transform.ExSetOrderOverTheObj(roles[showIndex].transform, false);
            roles[showIndex].MoveInL();
            roles[hideIndex].MoveOutL();
        }
        else
        {
            roles[showIndex].transform.ExSetOrderOverTheObj(roles[hideIndex].transform, false);
            roles[showIndex].MoveIn();
            roles[hideIndex].MoveOut();
        }
        // A fixed wait that is not tied to the characters' own animations; after it, the arriving
        // character's ordering is set the same way for both directions.
        yield return new WaitForSeconds(0.5f);
        roles[showIndex].transform.ExSetOrderOverTheObj(roles[hideIndex].transform, false);
        _isAnimation = false;
    }

    public void showSexUI( int showIndex )
    {
        // Deactivates and reactivates NameImg, the same pattern the team-logo page uses so that
        // its flashing text restarts.
        transform.FindChild("NameImg").gameObject.SetActive(false);
        transform.FindChild("NameImg").gameObject.SetActive(true);
        UIName.sprite = NameSource[showIndex];
        // Description strings are at 7700 + index, so index 0 uses 7700 and index 1 uses 7701.
        UIHistory.text = SBSettings.String[7700+showIndex].Msg;
    } 

    public void OnChangeSex(string way)
    {
        if (_isAnimation)
            return;
        
        // The index is flipped before UpdateInfo starts, because UpdateInfo reads it to decide
        // which character enters.
        _createController.SelectSexIndex = (_createController.SelectSexIndex + 1) % 2;
        CoroutineEx.StartCoroutine(UpdateInfo(way));
        AudioManagerEx.Play(AudioID.Click1);
    }

    public void OnRandomName()
    {
        CoroutineEx.StartCoroutine(GetRandomName());
    }
    public IEnumerator GetRandomName()
    {
        yield return CoroutineEx.StartCoroutine(_createController.GetRandomName());
        // Runs after the controller's random-name coroutine finishes; the input field always
        // receives the result, but the PlayerName label is set only when it is not empty.
        UIPlayerNickName.text = _createController.PlayerNickName;

        if(_createController && _createController.PlayerNickName != string.Empty)
            PlayerName.text = _createController.PlayerNickName;
    }

    public void OnCheckNickName() 
    {
        string playerNickName = UIPlayerNickName.text;
        // String 1200 is the default text of the field, and it counts the same as an empty entry.
        string defaultName = SBSettings.String[1200].Msg;

        // An empty nickname, or the untouched prompt, is reset to the default string and the
        // check request is not sent.
        if (string.Empty == playerNickName || defaultName == playerNickName)
        {
            UIPlayerNickName.text = SBSettings.String[1200].Msg;
            CommonMessage.createOkUI(SBSettings.String[16019].Msg);
            return;
        }
		else if (SBSettings.FilterZhTwList.checkDirtyWord(playerNickName) || playerNickName.ExIncludeSpecialSymbol())
		{
			// Text that matches the dirty-word list or contains special symbols shows message
			// 16021 and is not sent.
			CommonMessage.createOkUI(SBSettings.String[16021].Msg);
			return;
		}
        // Only a nickname that has passed both checks is stored on the controller and checked
        // there.
        _createController.PlayerNickName = playerNickName;
        CoroutineEx.StartCoroutine(_createController.CheckNickName());
    }
}

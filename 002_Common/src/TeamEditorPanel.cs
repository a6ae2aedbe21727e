using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TeamEditor.Event;
using DG.Tweening;
using System;
using UnityEngine.UI;
using HeavyDutyInspector;
#if UNITY_EDITOR || SHOW_DEBUG
#endif
using Common.Settings;
using static Common.Data.Datas;
using Engine.Stage;
using Common.Players;
using CardEditor.Method;
using Engine.Utility;

public class TeamEditorPanel : BaseStage
{
    [Comment("目前頁面", CommentType.Info, 0)]
    public Transform CurrentObj;
    [Comment("準備替換的頁面", CommentType.Info, 0)]
    public Transform ReadyObj;
    [Comment("下一頁按鈕", CommentType.Info, 0)]
    public GameObject ButtonNext;
    [Comment("上一頁按鈕", CommentType.Info, 0)]
    public GameObject ButtonLast;
    [Comment("當前頁面的點點", CommentType.Info, 0)]
    public GameObject _mainPoint;
    [Comment("其他頁面的點點", CommentType.Info, 0)]
    public GameObject[] _subPoints;
    [Comment("可更換武將提示介面", CommentType.Info, 0)]
    public GameObject _canChangeHint;
    [Comment("滑動時間", CommentType.Info, 0)]
    public float duration = 0.5f;

    protected TeamEditorController _teamEditorController;
    protected GameObject _selectBlock;
    protected int _copyTeam;
    int _currentSelectIndex;

    Text _teamPageTxt, _copyTeamTxt;
    protected GrayButtonWithChildren _chamgePlayerBtn;
    bool _canChange = true;
    int _pageNum;
    public override void AwakeStage()
    {
        _teamEditorController = (TeamEditorController)StageManager.GetStage(SID.TeamEditorController);
        if( null == _teamEditorController )
        {
            DebugEx.LogError("TeamEditor : TeamEditorController is Not Find");
            return;
        }

        _selectBlock = transform.ExBindGameObject("EditPanel/Select");
        if ( null == _selectBlock )
        {
            DebugEx.LogError("TeamEditor : Select Block is Not Find");
            return;
        }

        _teamPageTxt = transform.ExBindComponent<Text>("EditPanel/Text");
        if (null == _teamPageTxt)
        {
            DebugEx.LogError("TeamEditor : Page Text is Not Find");
            return;
        }

        _chamgePlayerBtn = transform.ExBindComponent<GrayButtonWithChildren>("EditPanel/Button_Replace");
        if (null == _chamgePlayerBtn)
        {
            DebugEx.LogError("TeamEditor : Replace Button is Not Find");
            return;
        }

        _copyTeamTxt = transform.ExBindComponent<Text>("EditPanel/Button_Copy/Text");
        if (null == _copyTeamTxt)
        {
            DebugEx.LogError("TeamEditor : Copy Button Text is Not Find");
            return;
        }

        _copyTeamTxt.text = SBSettings.String[1946].Msg;
        _copyTeam = -1;

        int pageNumber = SBSettings.Const.GetMultipleTeamNum(UserData.Level);
        pageNumber = (pageNumber == GameDefine.TEAM_NUMBER) ? GameDefine.TEAM_NUMBER : pageNumber + 1;
        InitialPage(pageNumber);
        transform.localPosition = Vector3.zero;
        gameObject.SetActive(false);
    }

    public override IEnumerator ShowStage(SID fromSid, params object[] param)
    {
        gameObject.SetActive(true);
        UpdateInfo();
        SetPlayerPageInfo(CurrentObj.gameObject, PlayerData.CurrectTeamNum);

        yield break;
    }

    public override void EndStage()
    {

    }

    public override IEnumerator HideStage()
    {
        _copyTeamTxt.text = SBSettings.String[1946].Msg;
        _copyTeam = -1;
        gameObject.SetActive(false);

        yield break;
    }
    
    void SetPlayerPageInfo(GameObject panel, int teamIndex)
    {
        if (teamIndex < 0 || teamIndex >= GameDefine.TEAM_NUMBER)
        {
            return;
        }
        for (int i = 0; i < GameDefine.FIELDERS_NUMBER; ++i)
        {
            SmallCard playerData = (SmallCard)CardEditorMethod.GetCardComponent(panel.transform.FindChild(string.Format("card{0}/card_position", i)));
            if (playerData != null)
            {
                string playerID = GetPlayerID(teamIndex, i);
                if (!playerID.ExIsNullOrEmpty())
                {
                    Json player = PlayerData.AllPlayers[playerID];
                    playerData.ResetCard(new PlayerDB(playerID, player));
                    playerData.gameObject.SetActive(true);
                }
                else
                {
                    playerData.Clear();
                    playerData.gameObject.SetActive(false);
                }
            }
        }
    }

    void ClearPlayerPageInfo(GameObject panel)
    {
        for (int i = 0; i < GameDefine.FIELDERS_NUMBER; ++i)
        {
            Transform  playerData = panel.transform.FindChild(string.Format("card{0}/card_position/CardInfo",i));
            if (playerData != null)
            {
                UnityEngine.Object.Destroy(playerData.gameObject);
            }
        }
    }
    public void OnSelectCard(int selectIndex)
    {
        if (_currentSelectIndex == selectIndex)
        {
            AudioManagerEx.Play(AudioID.Click1);
            SetSelectIndex(-1);
            OnSetSelectIndex(-1);
            selectHintShow(false);
        }
        else if (_currentSelectIndex != -1)
        {
            if (CardEditorMethod.ExchangeTwoCard(CurrentObj.ExBindTransform(string.Format("card{0}/card_position", _currentSelectIndex)),
                                                    CurrentObj.ExBindTransform(string.Format("card{0}/card_position", selectIndex))))
            {
                AudioManagerEx.Play(AudioID.CardChoose);
                SetExchangePostData (PlayerData.CurrectTeamNum, _currentSelectIndex, selectIndex);
            }

            SetSelectIndex(-1);
            OnSetSelectIndex(-1);
            selectHintShow(false);
        }
        else if( CurrentObj != null && 
                 CardEditorMethod.SelectCard( CurrentObj.ExBindTransform(string.Format("card{0}", selectIndex)), 
                                              _selectBlock.transform.ExBindComponent<RectTransform>( string.Empty ) ) )
        {
            AudioManagerEx.Play(AudioID.Click1);
            SetSelectIndex(selectIndex);
            OnSetSelectIndex(selectIndex);
            selectHintShow (true);
        }
    }
    protected void selectHintShow(bool value)
    {
        if (value)
        {
            hidPoint(0);
        }
        else
        {
            int pageNumber = SBSettings.Const.GetMultipleTeamNum(UserData.Level);
            pageNumber = (pageNumber == GameDefine.TEAM_NUMBER) ? GameDefine.TEAM_NUMBER : pageNumber + 1;
            InitialPage(pageNumber);
        }
        _teamPageTxt.gameObject.SetActive(!value);
        _mainPoint.SetActive(!value);
        _canChangeHint.SetActive(value);
    }
    public void OnLongPress(int selectIndex)
    {
        MinCard card = CardEditorMethod.GetCardComponent(CurrentObj.ExBindTransform(string.Format("card{0}/card_position", selectIndex)));
        if(card.PlayerID.ExIsNullOrEmpty())
        {
            return;
        }
        IList<string> cardIds = new List<string>();
        for (int i = 0; i < GameDefine.FIELDERS_NUMBER; ++i)
        {
            MinCard tempCard = CardEditorMethod.GetCardComponent(CurrentObj.ExBindTransform(string.Format("card{0}/card_position", i)));
            if(!tempCard.PlayerID.ExIsNullOrEmpty())
                cardIds.Add(tempCard.PlayerID);
        }
        CoroutineEx.StartCoroutine(BigCardPanel.ShowByPId(cardIds, card.PlayerID, PlayerData.AllPlayers , true));
    }

    protected virtual string GetPlayerID(int teamIndex, int postOrder)
    {
        DebugEx.LogError("[Error] the function GetPlayerID must be override.");
        return null;
    }
    protected virtual void SetExchangePostData(int teamIndex, int indexA, int indexB)
    {
        DebugEx.LogError("[Error] the function SetExchangePostData must be override.");
    }
    protected void SetSelectIndex(int index)
    {
        _currentSelectIndex = index;
        bool flag = (index < 0) ? false : true;
        _selectBlock.SetActive(flag);
        _chamgePlayerBtn.EnableButton = flag;
    }
    protected virtual void OnSetSelectIndex(int index)
    {
    }
    public void OnReplacePlayer()
    {
        string playerId = GetPlayerID(PlayerData.CurrectTeamNum, _currentSelectIndex);
        if (!playerId.ExIsNullOrEmpty())
        {
            _teamEditorController.OnReplacePlayer(playerId, _currentSelectIndex);            
        }
        else
        {
            DebugEx.Log("OnReplacePlayer : 隊伍[ ", PlayerData.CurrectTeamNum, " ] 位置[ ", _currentSelectIndex, " ] 的playerID沒有資料");
            _teamEditorController.OnReplacePlayer(string.Empty, _currentSelectIndex); ;            
        }
        SetSelectIndex(-1);
    }
    #region 單一頁面操作
    public void OnCopyTeam()
    {
        if (_copyTeam == -1)
        {
            CopyTeam();
        }
        else
        {
            PasteTeam();
        }
    }
    protected void CopyTeam()
    {
        _copyTeamTxt.text = SBSettings.String[1947].Msg;
        _copyTeam = PlayerData.CurrectTeamNum;
    }
    protected void PasteTeam()
    {
        int pastTeamindex = PlayerData.CurrectTeamNum;
        PlayerData.UpdateFieldersTeamData(Json.Parse((string)(PlayerData.Fielders[_copyTeam])), pastTeamindex);
        PlayerData.UpdatePitchersTeamData(Json.Parse((string)(PlayerData.Pitchers[_copyTeam])), pastTeamindex);
        PlayerData.UpdateHittersTeamData(Json.Parse((string)(PlayerData.Hitters[_copyTeam])), pastTeamindex);
        
        UpdateInfo();
        SetPlayerPageInfo(CurrentObj.gameObject, pastTeamindex);
        _copyTeamTxt.text = SBSettings.String[1946].Msg;
        _copyTeam = -1;
        _teamEditorController.SetEditorFlag(pastTeamindex);
    } 
    #endregion
    #region 左右切換頁面
    public void OnNext()
    {
        if (!_canChange)
            return;

        TeamEditorController.UncompleteType uncompleteType = CheckTeam(PlayerData.CurrectTeamNum);
        if (uncompleteType != TeamEditorController.UncompleteType.COMPLETE)
        {
            _teamEditorController.ShowNotEnoughPlayerMessage(PlayerData.CurrectTeamNum, uncompleteType, GoingNext);
        }
        else
        {
            GoingNext();
        }
    }
    private void GoingNext(bool param = false)
    {
        if ((PlayerData.CurrectTeamNum + 1) >= _pageNum)
        {
            return;
        }
        _canChange = false;
        PlayerData.CurrectTeamNum++;
        UpdateInfo();
        CoroutineEx.StartCoroutine(Next());
    }
    public IEnumerator Next()
    {
        SetPlayerPageInfo(ReadyObj.gameObject, PlayerData.CurrectTeamNum);
        ReadyObj.localPosition = new Vector3(1280, ReadyObj.localPosition.y, 0);
        yield return CoroutineEx.StartParallelRoutines(CurrentObj.DOLocalMoveX(-1280, duration).ExWaitForCompletion(),
                                                       ReadyObj.DOLocalMoveX(0, duration).ExWaitForCompletion());
        OnSwitchComplete();
    }
    public void OnLast()
    {
        if (!_canChange)
            return;
        TeamEditorController.UncompleteType uncompleteType = CheckTeam(PlayerData.CurrectTeamNum);
        if (uncompleteType != TeamEditorController.UncompleteType.COMPLETE)
        {
            _teamEditorController.ShowNotEnoughPlayerMessage(PlayerData.CurrectTeamNum, uncompleteType, GoingLast);
        }
        else
        {
            GoingLast();
        }
    }
    private void GoingLast(bool param = false)
    {
        if ((PlayerData.CurrectTeamNum - 1) < 0)
        {
            return;
        }
        _canChange = false;
        PlayerData.CurrectTeamNum--;
        UpdateInfo();
        CoroutineEx.StartCoroutine(Last());
    }
    public IEnumerator Last()
    {
        SetPlayerPageInfo(ReadyObj.gameObject, PlayerData.CurrectTeamNum);
        ReadyObj.localPosition = new Vector3(-1280, ReadyObj.localPosition.y, 0);
        yield return CoroutineEx.StartParallelRoutines(CurrentObj.DOLocalMoveX(1280, duration).ExWaitForCompletion(),
                                                       ReadyObj.DOLocalMoveX(0, duration).ExWaitForCompletion());
        OnSwitchComplete();
    }
    #endregion
    /// <summary>
    /// 更新資訊和介面
    /// </summary>
    protected virtual void UpdateInfo()
    {
        if (null != _teamPageTxt)
        {
            _teamPageTxt.text = SBSettings.String[1951].Msg + (PlayerData.CurrectTeamNum + 1);
        }
        SetSelectIndex(-1);
        _mainPoint.transform.localPosition = _subPoints[PlayerData.CurrectTeamNum].transform.localPosition;
        if (_pageNum == 1)
        {
            ButtonNext.SetActive(false);
            ButtonLast.SetActive(false);
        }
        else if (PlayerData.CurrectTeamNum == 0)
        {
            ButtonNext.SetActive(true);
            ButtonLast.SetActive(false);
        }
        else if (PlayerData.CurrectTeamNum == (_pageNum - 1))
        {
            ButtonNext.SetActive(false);
            ButtonLast.SetActive(true);
        }
        else
        {
            ButtonNext.SetActive(true);
            ButtonLast.SetActive(true);
        }
        selectHintShow(false);
        _teamEditorController.EditorEvent.DispatchCallback(TeamEditorEventType.SWITCH_TEAM);
    }
    private void OnSwitchComplete()
    {
        Transform temp;
        temp = ReadyObj;
        ReadyObj = CurrentObj;
        CurrentObj = temp;
        _canChange = true;
    }
    #region 其他
    private void InitialPage(int pageNum)
    {
        _pageNum = pageNum;
        hidPoint(_pageNum);
    }

    private void hidPoint(int pageNum)
    {
        for (int i = 0; i < _subPoints.Length; i++)
        {
            _subPoints[i].SetActive(true);
        }
        for (int i = pageNum; i < _subPoints.Length; i++)
        {
            _subPoints[i].SetActive(false);
        }
    }
    private TeamEditorController.UncompleteType CheckTeam(int teamIndex)
    {
        if (_teamEditorController.IsEditor(teamIndex))
        {
            return _teamEditorController.IsComplete(teamIndex);
        }
        return TeamEditorController.UncompleteType.COMPLETE;
    }
    #endregion
}

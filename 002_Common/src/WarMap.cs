/*
 * Drives the war map screen: on show it loads a map prefab for the current level under the scroll
 * content, fills either the normal or the activity info panel, and asks the server whether the
 * search buttons may be used. It reads the current level and sub-level from the WarController
 * stage found in AwakeStage. It listens to four WarData events (level info, remaining time, search
 * update, time-out) from AwakeStage until EndStage removes them. Attack flag, building and scroll
 * helpers forward to the loaded MapEditorObj, so they need ShowStage to have run and HideStage not
 * yet to have cleared the map. Sub-level selections arrive as messages and are handed to the
 * controller.
 */
using System;
using System.Collections;
using DG.Tweening;
using Engine;
using Engine.Net;
using Engine.Stage;
using UnityEngine;
using UnityEngine.UI;
using Common.Settings;
using Common.Settings.Tables;
using Common.Data;
using Debug = UnityEngine.Debug;
using System.Collections.Generic;
using HeavyDutyInspector;
using Common.Players;

public class WarMap : BaseStage
{
    /// <summary>
    /// Looked up once in AwakeStage; every level lookup in this class goes through its
    /// CurrentLevel.
    /// </summary>
    private WarController _warController;


    #region 標頭

    [Comment("滾軸介面", CommentType.Info)]
    public RectTransform Content;

    [Comment("戰役名稱", CommentType.Info)]
    public Text UIWarName;

    #endregion 標頭

    #region 一般戰役
    [Background(ColorEnum.Green)]
    public NormalInfo normalInfo;

    /// <summary>
    /// Inspector-assigned widgets for a normal level; on each refresh InitialWarInfo shows either
    /// this group or ActivitiesInfo and hides the other.
    /// </summary>
    [Serializable]
    public class NormalInfo
    {
        [Comment("一般資訊", CommentType.Info)]
        public GameObject Panel;

        [Comment("球魂數", CommentType.Info)]
        public Text UISoulNum;

        [Comment("主將出現機率", CommentType.Info)]
        public Text CaptainProbability;

        [Comment("招降發生率", CommentType.Info)]
        public Text SurrenderProbability;
        public NormalInfo()
        {
        }
        /// <summary>
        /// Shows collected souls as SoulNum/AllSoulNum and two rates derived from the soul count.
        /// Each rate is (100 + table constant × SoulNum) / 100, formatted with at most two decimals
        /// and inserted into a localized template. For example, a constant of 5 with 3 souls gives
        /// 115 / 100 = "1.15", and 0 souls always gives "1".
        /// </summary>
        public void Show(WarLevelStruct data)
        {
            Panel.SetActive(true);
            UISoulNum.text = string.Format("{0}/{1}", data.SoulNum, data.AllSoulNum);
            string capProb = string.Format("{0:0.##}",
                (100 + SBSettings.Const[205].Value.FloatValue * data.SoulNum) / 100f);

            // Same formula as the rate above, using table entry 206 instead of 205.
            string surProb = string.Format("{0:0.##}",
                (100 + SBSettings.Const[206].Value.FloatValue * data.SoulNum) / 100f);


            CaptainProbability.text = string.Format(SBSettings.String[16085].Msg, capProb);
            SurrenderProbability.text = string.Format(SBSettings.String[16086].Msg, surProb);
        }
        public void Hide()
        {
            Panel.SetActive(false);
        }
    }
    #endregion


    #region 活動戰役
    [Background(ColorEnum.Green)]
    public ActivitiesInfo activitiesInfo;

    /// <summary>
    /// Widgets for an activity level, which shows a countdown instead of soul data.
    /// </summary>
    [Serializable]
    public class ActivitiesInfo
    {
        [Comment("活動資訊", CommentType.Info)]
        public GameObject Panel;

        [Comment("剩餘時間", CommentType.Info)]
        public Text UITime;
        public ActivitiesInfo()
        {
        }
        public void Show(WarLevelStruct data)
        {
            Panel.SetActive(true);
            UITime.text = NumberExtension.ExFormatTimeHHMMSS(data.Time);
            // The text is white while the remaining time is above 1800 and red at 1800 or below.
            // Only Show sets this colour; later REMAIN_TIME ticks change the text alone.
            UITime.color = data.Time > 1800 ? Color.white : Color.red;
        }
        public void Hide()
        {
            Panel.SetActive(false);
        }
    }
    #endregion


    /// <summary>
    /// The map prefab instance under Content; null before InitialMap and after ClearMap.
    /// </summary>
    private MapEditorObj _mapObj;

    public PageDirectionContrl _scrollPagePanel;

    #region 戰役搜查相關
    public Button CaptiveBtn;                   //搜查按鈕本體
    public Button CaptiveBtn_Active;            //搜查按鈕特效

    #endregion


    /// <summary>
    /// Resolves the controller and subscribes the four WarData handlers. If the controller is
    /// missing, it returns before subscribing and leaves the object active; otherwise the stage
    /// starts hidden until ShowStage.
    /// </summary>
    public override void AwakeStage()
    {
        base.AwakeStage();

        _warController = (WarController) StageManager.GetStage(SID.WarController);
        if (_warController == null)
        {
            DebugEx.LogError("WarMap : WarController is Not Find");
            return;
        }

        Datas.WarData.WarEvent.AddCallback(UpdateWarDataType.LEVEL_INFO, InitialWarInfo);
        Datas.WarData.WarEvent.AddCallback(UpdateWarDataType.REMAIN_TIME, UpdateRemainTime);
        Datas.WarData.WarEvent.AddCallback(UpdateWarDataType.CAPTIVE_UPDATE, UpdateCaptive);
        Datas.WarData.WarEvent.AddCallback(UpdateWarDataType.TIME_OUT, OnTimeOut);

        gameObject.SetActive(false);
    }


    #region 搜查判斷以及接收
    //判斷當前戰役是否有據點可搜查
    void UpdateCaptive(object[] obj = null)
    {
        // The check runs as its own coroutine, so the event callback returns immediately.
        CoroutineEx.StartCoroutine(checkHasCapture());
    }

    /// <summary>
    /// Sends request 197 and waits for the reply. A null Result logs an error and leaves both
    /// buttons as they were. Status 0 enables the search button and its effect button, and any
    /// other status disables both.
    /// </summary>
    public IEnumerator checkHasCapture()
    {
        RID197Request req = new RID197Request();
        yield return NetManager.Send(req);
        if (req.Result == null)
        {
            DebugEx.LogError("rid197 is NULL");
            yield break;
        }
        DebugEx.Log("收到rid197回傳資料: status:", req.Status, "data:", req.Result.ToString());

        if (req.Status == 0)//0可執行
        {
            CaptiveBtn.interactable = true;
            CaptiveBtn_Active.interactable = true;
        }
        else
        {
            CaptiveBtn.interactable = false;
            CaptiveBtn_Active.interactable = false;
        }
    }

    #endregion




    /// <summary>
    /// The object is activated first. The search check then starts in parallel without being
    /// awaited. The map is built before the info panel reads level data, and the loading page is
    /// hidden last.
    /// </summary>
    public override IEnumerator ShowStage(SID fromSid, object[] param)
    {
        gameObject.SetActive(true);
        CoroutineEx.StartCoroutine(checkHasCapture());//打開戰役時確認搜查是否能使用
        InitialMap();
        InitialWarInfo();
        CoroutineEx.StartCoroutine(MainControl.Instance.HideLoadPage());
        yield break;
    }

    /// <summary>
    /// Removes the same four handlers AwakeStage added, so WarData events stop reaching this stage.
    /// </summary>
    public override void EndStage()
    {
        Datas.WarData.WarEvent.RemoveCallback(UpdateWarDataType.LEVEL_INFO, InitialWarInfo);
        Datas.WarData.WarEvent.RemoveCallback(UpdateWarDataType.REMAIN_TIME, UpdateRemainTime);
        Datas.WarData.WarEvent.RemoveCallback(UpdateWarDataType.CAPTIVE_UPDATE, UpdateCaptive);
        Datas.WarData.WarEvent.RemoveCallback(UpdateWarDataType.TIME_OUT, OnTimeOut);
    }

    /// <summary>
    /// Destroys the map instance, so the next ShowStage builds a fresh one.
    /// </summary>
    public override IEnumerator HideStage()
    {
        ClearMap();
        gameObject.SetActive(false);
        yield break;
    }

    /// <summary>
    /// Builds the map for the current level. ClearMap runs first, so at most one map instance sits
    /// under Content. The prefab path uses the level's ParentLevelId; if that resource is missing,
    /// an error is logged and MapSource_1 is loaded instead. The new map's cards are reset from the
    /// level data, and the scroll position follows the number of cleared sub-levels.
    /// </summary>
    private void InitialMap()
    {
        ClearMap();

        if (Content != null)
        {
            WarLevelStruct level = Datas.WarData.GetLevelData(_warController.CurrentLevel);

            var obj = Resources.Load("War/Prefab/Map/MapSource_" + level.ParentLevelId, typeof(GameObject)) as GameObject;
            if (obj == null)
            {
                DebugEx.LogError("WarMap 找不到對應的地圖資源 [", level.ParentLevelId, "]");
                obj = Resources.Load("War/Prefab/Map/MapSource_1", typeof(GameObject)) as GameObject;
            }
            GameObject mapObj = Content.gameObject.ExAddChild(obj);
            _mapObj = mapObj.GetComponent<MapEditorObj>();
            _mapObj.ResetCard(level);
            SetWarContentPosition(level.ClearSubLevelNum);
        }
        else
        {
            DebugEx.LogError("WarMap Content is Null");
        }
    }

    private void ClearMap()
    {
        if (_mapObj != null)
        {
            Destroy(_mapObj.gameObject);
            _mapObj = null;
        }
    }

    /// <summary>
    /// Sets the scroll content position without animation. More than 10 sub-levels places it at x =
    /// -335, otherwise at 335; for example, 11 gives -335 and 10 gives 335. The page indicator
    /// receives the chosen mode and its inverse.
    /// </summary>
    public void SetWarContentPosition(int subLevelNum)
    {
        //===== 1:12 != 2:9.6 目前規格=====
        bool bMode = subLevelNum > 10;	//<===> (銜接地圖的突顯頭套)幫忙判斷要用哪一個標記顯示 注意這影響到幾個寫死的參數
        base.transform.ExBindTransform("ScrollMapPanel/content").localPosition = bMode ? new Vector3(-335f, 0f, 0f) : new Vector3(335f, 0f, 0f);
        _scrollPagePanel.UpdateCheck(bMode, !bMode);
    }

    /// <summary>
    /// Animated variant with a threshold of 8: above 8 it moves to x = -335, otherwise to 335, over
    /// 0.3 seconds. For example, 9 sub-levels move it to -335 and 8 move it to 335. It returns a
    /// YieldInstruction that a coroutine can wait on. When the content is already at the target, it
    /// returns null and the page indicator is not updated.
    /// </summary>
    public YieldInstruction ScrollToWarContentPosition(int subLevelNum)
    {
        bool bMode = subLevelNum > 8;
        float positionX = bMode ? -335f : 335f;
        Transform transform = base.transform.ExBindTransform("ScrollMapPanel/content");

        if (transform.localPosition.x != positionX)
        {
            return transform.DOLocalMoveX(positionX, 0.3f)
                .OnComplete(() => { _scrollPagePanel.UpdateCheck(bMode, !bMode); })
                .WaitForCompletion();
        }
        return null;
    }

    /// <summary>
    /// Sets the war name and shows one of the two info panels depending on IsActivities. The
    /// optional parameter lets it serve both as the LEVEL_INFO callback and as a direct call from
    /// ShowStage.
    /// </summary>
    private void InitialWarInfo(object[] param = null)
    {
        WarLevelStruct level = Datas.WarData.GetLevelData(_warController.CurrentLevel);
        DebugEx.Log("WarMap 更新關卡資訊:", level.ID);

        if (level.IsActivities)
        {
            normalInfo.Hide();
            activitiesInfo.Show(level);
        }
        else
        {
            normalInfo.Show(level);
            activitiesInfo.Hide();

        }

        UIWarName.text = level.Name;
    }

    /// <summary>
    /// Handles REMAIN_TIME events, where param[0] carries a level ID; events for any level other
    /// than the current one are ignored. The displayed time is read from the level data, not from
    /// the event.
    /// </summary>
    private void UpdateRemainTime(object[] param)
    {
        if (param != null)
        {
            WarLevelStruct level = Datas.WarData.GetLevelData(_warController.CurrentLevel);
            if (level != null && (int)param[0] == level.ID)
            {
                activitiesInfo.UITime.text = NumberExtension.ExFormatTimeHHMMSS(level.Time);
            }
        }
    }

    /// <summary>
    /// Handles TIME_OUT for the current level only, and only while a map is loaded. It closes every
    /// building point that has a BuildingObj in its children, hides the attack flag and shows a
    /// message box.
    /// </summary>
    private void OnTimeOut(object[] param)
    {
        if (param != null)
        {
            WarLevelStruct level = Datas.WarData.GetLevelData(_warController.CurrentLevel);
            if (level != null && _mapObj != null && (int)param[0] == level.ID)
            {
                IList<GameObject> all = _mapObj.GetAllBuildingPoint();
                for (int i = 0; i < all.Count; i++)
                {
                    BuildingObj bobj = all[i].GetComponentInChildren<BuildingObj>();
                    if (bobj != null)
                    {
                        bobj.Close();
                    }
                }

                HideAttackFlag();

                CommonMessage.createOkUI("活動戰役已結束", null);
            }
        }
    }


    public void OnCapture()
    {
        // Search handling is done by the controller's coroutine.
        CoroutineEx.StartCoroutine(_warController.GetCaptureInfo());
    }


    public void OnAutoFight()
    {
        // Uses this component's own StartCoroutine, so the coroutine stops if this object is
        // deactivated or destroyed.
        StartCoroutine(StageManager.AddStage(SID.WarAutoWarMsg));
    }

    /// <summary>
    /// Receives a sub-level selection message with the index in param[0]. CurrentSubLevel is set
    /// before the info panel opens because WarSubLevelInfoPanel reads it when it builds its
    /// content.
    /// </summary>
    public void OnSendSelectSubLevelMessage(object[] param)
    {
        int subLevelIndex = (int)param[0];
        _warController.CurrentSubLevel = subLevelIndex;
        CoroutineEx.StartCoroutine(_warController.OnEnterSubLevelInfoPanel());
    }

    /// <summary>
    /// This and the following helpers forward to the loaded map and need InitialMap to have run.
    /// </summary>
    public void ShowAttackFlag()
    {
        _mapObj.ShowAttackFlag();
    }

    public void HideAttackFlag()
    {
        _mapObj.HideAttackFlag();
    }

    public GameObject GetBuildingPoint(int subLevelIndex)
    {
        return _mapObj.GetBuildingPoint(subLevelIndex);
    }

    /// <summary>
    /// Looks up the sub-level data within the current level and places its building on the map,
    /// optionally with an effect.
    /// </summary>
    public void AddBuilding(int subLevelIndex, bool isShowEffect)
    {
        WarSubLevelStruct subLevel = Datas.WarData.GetSubLevelData(_warController.CurrentLevel,
                                     subLevelIndex);
        _mapObj.AddBuilding(subLevel, isShowEffect);
    }

    /// <summary>
    /// Scrolls to a special part of the map. Special parts are numbered after the regular
    /// sub-levels, so the array index is spPartIndex - AllSubLevelNum - 1; with 12 sub-levels, part
    /// 13 maps to index 0. An index past the end of SpPartScrollPos skips the move, and the
    /// coroutine ends at once.
    /// </summary>
    public IEnumerator MoveToSpPartPos(int spPartIndex)
    {
        const float moveTime = 0.5f;

        WarLevelStruct levelData = Datas.WarData.GetLevelData(_warController.CurrentLevel);

        int realIndex = spPartIndex - levelData.AllSubLevelNum - 1;

        if (realIndex < _mapObj.SpPartScrollPos.Length)
        {
            yield return base.transform.ExBindTransform("ScrollMapPanel/content").DOLocalMoveX(_mapObj.SpPartScrollPos[realIndex].x, moveTime).ExWaitForCompletion();
        }
    }
}

/*
 * Static front end over one StageControl that resolves SIDs to scene names and resource paths,
 * then delegates loading, showing and removal. Initialize must run first, because every other
 * member reads the static maps and the control it creates. _sceneMap gives the Unity scene for
 * ChangeScene and RestoreScene, _stageFileMap gives the resource path for AddStage, and
 * _stageVerMap supplies the version passed with each load request. ChangeScene can push the scene
 * being left onto _stackSceneStage, and RestoreLastScene pops it to go back, falling back to
 * _defaultSID when the history is empty.
 */
using System.Collections;
using System.Collections.Generic;
using Engine;
using Engine.Datas;
using Engine.Stage.Control;
using UnityEngine;

namespace Engine.Stage
{
    /// <summary>
    /// 舞台管理
    /// </summary>
    public class StageManager
    {
        /// <summary>
        /// The single shared control; each Initialize call replaces it together with its registry.
        /// </summary>
        protected static StageControl _stageControl;
        /// <summary>
        /// SID to resource path; an SID missing here cannot be added as a stage.
        /// </summary>
        protected static IDictionary<SID, string> _stageFileMap;
        /// <summary>
        /// 版本
        /// </summary>
        protected static IDictionary<SID, int> _stageVerMap;
        /// <summary>
        /// SID to Unity scene name, also searched in reverse by SceneNameToSID.
        /// </summary>
        protected static IDictionary<SID, string> _sceneMap;
        /// <summary>
        /// Scenes left by recorded ChangeScene calls, with the most recent on top.
        /// </summary>
        protected static Stack<SID> _stackSceneStage;
        /// <summary>
        /// Scene used by RestoreLastScene when the history is empty; SID.NONE turns that fallback
        /// off.
        /// </summary>
        protected static SID _defaultSID;

        /// <summary>
        /// 取得上一個暫存的場景
        /// </summary>
        public static SID GetLastRecordSceneSID
        {
            get
            {
                // Peeks without popping; an empty history reads as SID.NONE.
                if (_stackSceneStage.Count == 0) { return SID.NONE; }
                return _stackSceneStage.Peek();
            }
        }
        /// <summary>
        /// 取得當前場景
        /// </summary>
        public static SID GetNowSceneSID
        {
            get
            {
                // SID.NONE when the loaded scene has no entry in the scene map.
                return SceneNameToSID(Application.loadedLevelName);
            }
        }

        /// <summary>
        /// 取得Bundle名稱
        /// </summary>
        /// <param name="sid"></param>
        /// <returns></returns>
        public static string GetBundleName(SID sid)
        {
            if (_stageFileMap.ContainsKey(sid)) { return _stageFileMap[sid]; }
            return string.Empty;
        }

        /// <summary>
        /// 取得完整路徑
        /// </summary>
        /// <param name="sid"></param>
        /// <returns></returns>
        public static string GetCompletePath(SID sid)
        {
            // Joins the bundle name and the SID text with a slash, so a map entry "stages" yields
            // "stages/" followed by the SID name. An SID outside the map gives an empty string.
            if (_stageFileMap.ContainsKey(sid)) { return GetBundleName(sid) + "/" + sid; }
            return string.Empty;
        }
        /// <summary>
        /// 設定會使用的版本號
        /// </summary>
        /// <param name="sid"></param>
        /// <param name="ver"></param>
        public static void SetBundleVer(SID sid,int ver)
        {
            // The first version set for an SID wins; later calls are ignored until ClearBundleVer
            // empties the map.
            if (!_stageVerMap.ContainsKey(sid))
            {
                _stageVerMap.Add(sid, ver);
            }
        }

        /// <summary>
        /// 取得會使用的版本號
        /// </summary>
        /// <param name="sid"></param>
        /// <returns></returns>
        public static int GetBundleVer(SID sid)
        {
            // SIDs with no version set default to 1.
            if (_stageVerMap.ContainsKey(sid)) { return _stageVerMap[sid]; }
            else { return 1; }
        }
        /// <summary>
        /// 清空版本號
        /// </summary>
        public static void ClearBundleVer()
        {
            _stageVerMap.Clear();
        }
        /// <summary>
        /// 預設的初始化
        /// </summary>
        /// <param name="defaultRootName"></param>
        protected static void Initialize(string defaultRootName, SID defaultSID)
        {
            // Rebuilds all state, so calling Initialize again drops the history and the versions.
            // It also forgets every stage registered in the previous control, without destroying
            // their GameObjects.
            _stageFileMap = new Dictionary<SID, string>();
            _sceneMap = new Dictionary<SID, string>();
            _stageVerMap = new Dictionary<SID, int>();
            _stageControl = new StageControl(defaultRootName);
            _stackSceneStage = new Stack<SID>();
            _defaultSID = defaultSID;
        }
        /// <summary>
        /// 需要主動設定stage資料庫
        /// </summary>
        /// <param name="stageFileMap"></param>
        /// <param name="sceneMap"></param>
        /// <param name="defaultRootName"></param>
        public static void Initialize(IDictionary<SID, string> stageFileMap, IDictionary<SID, string> sceneMap, string defaultRootName, SID defaultSID)
        {
            Initialize(defaultRootName, defaultSID);
            // The caller's dictionaries replace the empty ones just created and are kept by
            // reference, so later changes the caller makes to them are seen here.
            _stageFileMap = stageFileMap;
            _sceneMap = sceneMap;
        }

        /// <summary>
        /// 切換場景
        /// </summary>
        /// <param name="sid"></param>
        /// <returns></returns>
        public static IEnumerator ChangeScene(SID sid, object[] param = null, bool isRecord = true)
        {
            if (_sceneMap.ContainsKey(sid))
            {
                // The departing scene is read before the load, since loadedLevelName changes once
                // the new level is in. An unmapped scene is recorded as SID.NONE.
                SID fromSceneSid = SceneNameToSID(Application.loadedLevelName);
                if (isRecord)
                {
                    _stackSceneStage.Push(fromSceneSid);
                }
                DebugEx.Log(string.Format("從[{0}]到下一個場景,堆疊最頂端[{1}], 堆疊總數[{2}]", fromSceneSid, GetLastRecordSceneSID, _stackSceneStage.Count));
                // StageControl.ChangeScene registers the new scene's root stage; ShowStage then
                // runs it with the departed scene as fromSid.
                yield return CoroutineEx.StartCoroutine(_stageControl.ChangeScene(_sceneMap[sid], sid));
                yield return CoroutineEx.StartCoroutine(ShowStage(sid, fromSceneSid, param));
                yield break;
            }
            DebugEx.LogWarning("ChangeScene : 不存在此場景[ ", sid, " ]");
        }

        /// <summary>
        /// 切換場景不做紀錄
        /// </summary>
        /// <param name="sid"></param>
        /// <returns></returns>
        public static IEnumerator ChangeSceneNoRecord(SID sid, object[] param = null)
        {
            // Same flow, but the departed scene is not pushed onto the history.
            return ChangeScene(sid, param, false);
        }

        /// <summary>
        /// 恢復場景
        /// </summary>
        /// <param name="sid"></param>
        /// <returns></returns>
        public static IEnumerator RestoreScene(SID sid, object[] param = null)
        {
            DebugEx.Log(_sceneMap);
            if (_sceneMap.ContainsKey(sid))
            {
                SID fromSceneSid = SceneNameToSID(Application.loadedLevelName);
                DebugEx.Log(string.Format("從[{0}]到下一個場景,堆疊最頂端[{1}], 堆疊總數[{2}]", fromSceneSid, GetLastRecordSceneSID, _stackSceneStage.Count));
                // Unlike ChangeScene, this never touches the history. It ends with RestoreStage,
                // whose BaseStage default falls back to ShowStage.
                yield return CoroutineEx.StartCoroutine(_stageControl.ChangeScene(_sceneMap[sid], sid));
                yield return CoroutineEx.StartCoroutine(_stageControl.RestoreStage(sid, fromSceneSid, param));
                yield break;
            }
            DebugEx.LogWarning("ChangeScene : 不存在此場景[ ", sid, " ]");
        }

        /// <summary>
        /// 恢復上一個場景
        /// </summary>
        /// <returns></returns>
        public static IEnumerator RestoreLastScene(object[] param = null)
        {
            // This is not an iterator, so the pop happens when the method is called, not when the
            // returned routine runs. For example, a history of [A, B] with B on top pops B,
            // restores B, and leaves [A].
            if (_stackSceneStage.Count > 0)
            {
                SID sid = _stackSceneStage.Pop();
                return RestoreScene(sid, param);
            }
            // With an empty history, go to the default scene if one is set; otherwise return an
            // EmptyRoutine.
            if (_defaultSID != SID.NONE) { return RestoreScene(_defaultSID, param); }
            return new EmptyRoutine();
        }

        /// <summary>
        /// 場景名稱轉換成SID
        /// </summary>
        /// <param name="sceneName"></param>
        /// <returns></returns>
        public static SID SceneNameToSID(string sceneName)
        {
            // Linear reverse lookup. If two SIDs share a scene name, the one returned depends on
            // dictionary enumeration order.
            foreach (var data in _sceneMap)
            {
                if (data.Value.Equals(sceneName))
                {
                    return data.Key;
                }
            }
            return SID.NONE;
        }
        /// <summary>
        /// 加入Stage(非同步)
        /// </summary>
        /// <param name="sid"></param>
        /// <returns></returns>
        public static IEnumerator AddStageAsync(SID sid, params object[] param)
        {
            // Both shorthands add under a null parent; calling them with no extra arguments gives
            // an empty param array, not null.
            return AddStage(null, sid, param, true);
        }

        /// <summary>
        /// 加入Stage(同步)
        /// </summary>
        /// <param name="sid"></param>
        /// <returns></returns>
        public static IEnumerator AddStage(SID sid, params object[] param)
        {
            return AddStage(null, sid, param, false);
        }
        /// <summary>
        /// 把stage加到指定位置
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="sid"></param>
        /// <param name="param"></param>
        /// <param name="isAsync"></param>
        /// <returns></returns>
        public static IEnumerator AddStage(GameObject parent, SID sid, object[] param = null, bool isAsync = true)
        {
            if (_stageFileMap.ContainsKey(sid))
            {
                // The request carries the resource path, the SID, the version from GetBundleVer
                // and the parent.
                StageRequest request = new StageRequest(_stageFileMap[sid], sid, GetBundleVer(sid), parent);
                request.IsAsync = isAsync;
                yield return CoroutineEx.StartCoroutine(_stageControl.AddStage(request));
                // ShowStage uses the current scene as fromSid; if the add failed the SID is
                // unregistered and this yields an EmptyRoutine.
                yield return CoroutineEx.StartCoroutine(ShowStage(sid, param));
                yield break;
            }
            DebugEx.LogWarning("AddStage : 不存在此Stage[ ", sid, " ]");
        }

        /// <summary>
        /// 把stage加到指定的物件的上方
        /// </summary>
        /// <param name="sidA"></param>
        /// <param name="sidB"></param>
        /// <param name="param"></param>
        /// <param name="isAsync"></param>
        /// <returns></returns>
        public static IEnumerator AddStageAOverThenB(SID sidA, SID sidB, object[] param = null, bool isAsync = true)
        {
            if (_stageFileMap.ContainsKey(sidA))
            {
                StageRequest request = new StageRequest(_stageFileMap[sidA], sidA, GetBundleVer(sidA)
                    , null);
                request.IsAsync = isAsync;
                // If sidB is not registered, StageControl falls back to placing under
                // UnderTargetStage or appending to the parent.
                request.OverTargetStage = sidB;
                yield return CoroutineEx.StartCoroutine(_stageControl.AddStage(request));
                yield return CoroutineEx.StartCoroutine(ShowStage(sidA, param));
                yield break;
            }
            DebugEx.LogWarning("AddStageAOverThenB : 不存在此Stage[ ", sidA, " ]");
        }
        /// <summary>
        /// 把stage加到指定的物件的下方
        /// </summary>
        /// <param name="sidA"></param>
        /// <param name="sidB"></param>
        /// <param name="param"></param>
        /// <param name="isAsync"></param>
        /// <returns></returns>
        public static IEnumerator AddStageAUnderThenB(SID sidA, SID sidB, object[] param = null, bool isAsync = true)
        {
            if (_stageFileMap.ContainsKey(sidA))
            {
                StageRequest request = new StageRequest(_stageFileMap[sidA], sidA, GetBundleVer(sidA)
                    , null);
                request.IsAsync = isAsync;
                // If sidB is not registered, StageControl appends the stage to the parent instead.
                request.UnderTargetStage = sidB;
                yield return CoroutineEx.StartCoroutine(_stageControl.AddStage(request));
                yield return CoroutineEx.StartCoroutine(ShowStage(sidA, param));
                yield break;
            }
            DebugEx.LogWarning("AddStageAUnderThenB : 不存在此Stage[ ", sidA, " ]");
        }
        /// <summary>
        /// 移除Stage
        /// </summary>
        /// <param name="sid"></param>
        /// <returns></returns>
        public static IEnumerator RemoveStage(SID sid)
        {
            return _stageControl.RemoveStage(sid);
        }

        /// <summary>
        /// 移除Stage,且回復畫面
        /// </summary>
        /// <param name="sid"></param>
        /// <returns></returns>
        public static IEnumerator RemoveStageAndResotre(SID sid,object[] param = null)
        {
            // The scene is captured before removal so its root stage can be restored with the
            // removed stage as fromSid. An unmapped scene gives SID.NONE, and the restore then
            // does nothing unless a stage is registered under NONE.
            SID currentSceneSid = SceneNameToSID(Application.loadedLevelName);
            yield return CoroutineEx.StartCoroutine(_stageControl.RemoveStage(sid));
            yield return CoroutineEx.StartCoroutine(_stageControl.RestoreStage(currentSceneSid, sid, param));
        }

        /// <summary>
        /// 摧毀物件
        /// </summary>
        /// <param name="sid"></param>
        public static void DestoryStage(SID sid)
        {
            _stageControl.DestoryStage(sid);
        }

        /// <summary>
        /// 顯示Stage
        /// </summary>
        /// <param name="sid"></param>
        /// <returns></returns>
        public static IEnumerator ShowStage(SID sid, object[] param = null)
        {
            // fromSid is the SID of the currently loaded scene.
            return _stageControl.ShowStage(sid, SceneNameToSID(Application.loadedLevelName), param);
        }

        /// <summary>
        /// 顯示Stage
        /// </summary>
        /// <param name="targetSid"></param>
        /// <param name="fromSid"></param>
        /// <param name="param"></param>
        public static IEnumerator ShowStage(SID targetSid, SID fromSid, object[] param = null)
        {
            return _stageControl.ShowStage(targetSid, fromSid, param);
        }

        /// <summary>
        /// 恢復場景
        /// </summary>
        /// <param name="targetSid"></param>
        /// <param name="fromSid"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        public static IEnumerator RestoreStage(SID targetSid, SID fromSid, object[] param = null)
        {
            return _stageControl.RestoreStage(targetSid, fromSid, param);
        }
        /// <summary>
        /// 隱藏Stage
        /// </summary>
        /// <param name="sid"></param>
        /// <returns></returns>
        public static IEnumerator HideStage(SID sid)
        {
            return _stageControl.HideStage(sid);
        }

        /// <summary>
        /// 是否存在此場景
        /// </summary>
        /// <param name="sid"></param>
        /// <returns></returns>
        public static bool HasStage(SID sid)
        {
            return _stageControl.HasStage(sid);
        }
        /// <summary>
        /// 綁定暫時存在場景上的stage
        /// </summary>
        /// <param name="sid"></param>
        public static void BindStage(SID sid)
        {
            _stageControl.BindStage(sid);
        }
        /// <summary>
        /// 綁定存在於場景上的stage
        /// </summary>
        /// <param name="sid"></param>
        /// <param name="baseStage"></param>
        public static void BindStage(SID sid,BaseStage baseStage)
        {
            _stageControl.BindStage(sid,baseStage);
        }

        /// <summary>
        /// 取得Stage
        /// </summary>
        /// <param name="sid"></param>
        /// <returns></returns>
        public static BaseStage GetStage(SID sid)
        {
            return _stageControl.GetStage(sid);
        }

        /// <summary>
        /// 清除所有的場景堆疊
        /// </summary>
        public static void ClearStageStack()
        {
            DebugEx.Log("清除所有的場景堆疊");
            // Only the scene history is cleared; registered stages and bundle versions stay.
            _stackSceneStage.Clear();
        }
    }
}

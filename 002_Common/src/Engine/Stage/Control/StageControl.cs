/*
 * Keeps a registry of live BaseStage components keyed by SID and drives their lifecycle. Stages
 * enter the registry in three ways: a scene load (ChangeScene), prefab instantiation (AddStage),
 * or binding an object already in the scene. Each entry gets AwakeStage once, when it is added.
 * Show, hide and restore calls go to the registered component, and an unknown SID yields an
 * EmptyRoutine instead. A scene change ends every registered stage and empties the registry before
 * loading, so entries never outlive a scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Engine;

namespace Engine.Stage.Control
{
    /// <summary>
    /// 場景控制
    /// </summary>
    public class StageControl
    {
        /// <summary>
        /// 預設根節點
        /// </summary>
        public static string DefaultRootName
        {
            // The property is static, so each new StageControl overwrites the root name seen by
            // every instance.
            private set;
            get;
        }

        /// <summary>
        /// An SID appears here at most once: every Add is guarded by HasStage, ContainsKey or a
        /// preceding Clear, and Dictionary.Add would throw on a duplicate.
        /// </summary>
        private Dictionary<SID, BaseStage> _stages;

        /// <summary>
        /// 初始化設定
        /// </summary>
        /// <param name="defaultRootName">預設根節點</param>
        public StageControl(string defaultRootName)
        {
            _stages = new Dictionary<SID, BaseStage>();
            DefaultRootName = defaultRootName;
        }

        /// <summary>
        /// 切換場景
        /// </summary>
        /// <param name="sceneName"></param>
        /// <param name="sid"></param>
        /// <returns></returns>
        public IEnumerator ChangeScene(string sceneName, SID sid)
        {
            // EndStage runs on every stage before the clear; their GameObjects are not destroyed
            // here and are left to the level load.
            foreach (var data in _stages)
            {
                data.Value.EndStage();
            }
            _stages.Clear();
            yield return Application.LoadLevelAsync("Loading");
            yield return Application.LoadLevelAsync(sceneName);
            // Only a child of the root named exactly like the SID text is registered. If the root
            // is missing, the scene loads with an empty registry and nothing is logged.
            GameObject canvas = GameObject.Find(DefaultRootName);
            if (canvas != null)
            {
                Transform objPrefab = canvas.transform.FindChild(sid.ToString());
                if(objPrefab == null)
                {
                    DebugEx.LogError("ChangeScene : ", sid, " is not exist");
                    yield break;
                }
                BaseStage script = objPrefab.GetComponent<BaseStage>();
                if (script == null)
                {
                    DebugEx.LogError("ChangeScene : ", sid, " stage is not find BaseStage component");
                    yield break;
                }
                // Showing the stage is left to the caller.
                _stages.Add(sid,script);
                _stages[sid].AwakeStage();
            }
        }

        /// <summary>
        /// 初始化物件
        /// </summary>
        /// <param name="request">Stage讀取要求</param>
        /// <returns></returns>
        public IEnumerator AddStage(StageRequest request)
        {
            // An already registered SID makes the whole call a no-op, and nothing is loaded.
            if (!HasStage(request.Sid) )
            {
                GameObject parent = request.Parent;
                //讀取資源路徑
                yield return CoroutineEx.StartCoroutine(request.LoadStage());

                if(request[request.ResPath] != null)
                {
                    // LoadStage can span frames, so another coroutine may register the same SID
                    // meanwhile; this recheck prevents a duplicate Add.
                    if (HasStage(request.Sid))
                    {
                        DebugEx.LogWarning("AddStage : 重複加入一個stage : ", request.Sid);
                        yield break;
                    }

                    object source = request[request.ResPath];
                    DebugEx.Log(source.GetType());
                    GameObject stageSource = (GameObject)request[request.ResPath];
                    GameObject objPrefab = null;

                    // Placement goes over OverTargetStage if that SID is registered, otherwise
                    // under UnderTargetStage if registered, otherwise appended to the parent. An
                    // unregistered target silently falls back to the next rule.
                    if(HasStage(request.OverTargetStage))
                    {
                        objPrefab = parent.ExAddChildAOverThenB(stageSource, _stages[request.OverTargetStage].gameObject, request.Sid.ToString());
                    }else if(HasStage(request.UnderTargetStage))
                    {
                        objPrefab = parent.ExAddChildAUnderThenB(stageSource, _stages[request.UnderTargetStage].gameObject, request.Sid.ToString());
                    }
                    else
                    {
                        objPrefab = parent.ExAddChild(stageSource, request.Sid.ToString());
                    }

                    // Without a BaseStage the instantiated object stays under the parent but is
                    // not registered, so later calls treat the SID as absent.
                    BaseStage baseStage = objPrefab.GetComponent<BaseStage>();
                    if(baseStage == null)
                    {
                        DebugEx.LogWarning("AddStage : ", request.Sid, " stage is not find BaseStage component");
                        yield break;
                    }
                    _stages.Add(request.Sid, baseStage);
                    _stages[request.Sid].AwakeStage();
                    yield break;
                }
                DebugEx.LogWarning("AddStage : ", request.ResPath, " is not Resources data");
            }
        }

        /// <summary>
        /// 顯示物件
        /// </summary>
        /// <param name="targetSid">物件SID</param>
        /// <returns></returns>
        public IEnumerator ShowStage(SID targetSid, SID fromSid, object[] param)
        {
            if (HasStage(targetSid))
            {
                // The stage's iterator is returned unstarted for the caller to drive; the
                // EmptyRoutine lets callers start the result without a null check.
                return _stages[targetSid].ShowStage(fromSid, param);
            }
            return new EmptyRoutine();

        }

        /// <summary>
        /// 移除物件
        /// </summary>
        /// <param name="sid">物件SID</param>
        /// <returns></returns>
        public IEnumerator RemoveStage(SID sid)
        {
            if (HasStage(sid))
            {
                // HideStage runs to completion first. During those frames another caller may
                // destroy the stage, and the recheck reports that instead of destroying twice.
                yield return CoroutineEx.StartCoroutine(_stages[sid].HideStage());
                if (!HasStage(sid))
                {
                    DebugEx.LogWarning("發生重複移除stage : ", sid);
                    yield break;
                }
                DestoryStage(sid);
            }
        }
        /// <summary>
        /// 隱藏物件
        /// </summary>
        /// <param name="sid"></param>
        /// <returns></returns>
        public IEnumerator HideStage(SID sid)
        {
            if (HasStage(sid))
            {
                return _stages[sid].HideStage();
            }
            return new EmptyRoutine();
        }

        /// <summary>
        /// 摧毀場景
        /// </summary>
        /// <param name="sid"></param>
        public void DestoryStage(SID sid)
        {
            if (HasStage(sid))
            {
                // EndStage runs while the component is alive, then the GameObject is destroyed
                // (Unity defers this to frame end), then the entry is removed so HasStage turns
                // false at once.
                _stages[sid].EndStage();
                GameObject.Destroy(_stages[sid].gameObject);
                _stages.Remove(sid);
            }
        }

        public IEnumerator RestoreStage(SID targetSid, SID fromSid, object[] param)
        {
            if (HasStage(targetSid))
            {
                return _stages[targetSid].RestoreStage(fromSid, param);
            }
            return new EmptyRoutine();
        }

        public bool HasStage(SID sid)
        {
            if (_stages.ContainsKey(sid)) { return true; }
            return false;
        }

        /// <summary>
        /// 綁定暫時存在場景上的stage
        /// </summary>
        /// <param name="sid"></param>
        public void BindStage(SID sid)
        {
            GameObject canvas = GameObject.Find(DefaultRootName);
            if (canvas == null)
            {
                DebugEx.LogWarning("BindStage : Canvas is Null");
                return;
            }
            BaseStage baseStage = canvas.transform.ExBindComponent<BaseStage>(sid.ToString());
            if (baseStage == null)
            {
                DebugEx.LogWarning("BindStage : BaseStage <", sid, "> is Null");
                return;
            }
            BindStage(sid, baseStage);
        }

        /// <summary>
        /// 綁定有在場景上的stage
        /// </summary>
        /// <param name="sid"></param>
        /// <param name="baseStage"></param>
        public void BindStage(SID sid, BaseStage baseStage)
        {
            // A second bind for a registered SID is ignored: the new component is neither stored
            // nor awakened.
            if (!_stages.ContainsKey(sid))
            {
                _stages.Add(sid, baseStage);
                _stages[sid].AwakeStage();
            }
        }

        /// <summary>
        /// 取得場景
        /// </summary>
        /// <param name="sid"></param>
        /// <returns></returns>
        public BaseStage GetStage(SID sid)
        {
            if (_stages.ContainsKey(sid)) { return _stages[sid]; }
            return null;
        }


    }
}

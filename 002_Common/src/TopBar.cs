/*
 * Stage that builds the top bar from the AddObjs list, keeping one BaseTopBarObj per TopBarObj key
 * in Objs. Awake creates the widgets. AwakeStage then runs Initial and ResetObj on each, so they
 * subscribe to user-data events and show current values, and EndStage runs Delect to unsubscribe.
 * ShowTopBarObj chooses which widgets are visible, and the back and home handlers receive messages
 * sent upward by TopBarReturnObj.
 */
using System.Collections;
using System.Collections.Generic;

using HeavyDutyInspector;
using UnityEngine;

using Engine.Stage;
using Engine.Utility;

using System;

public class TopBar : BaseStage {

    [Comment("要添加的物件種類\n" +
        "返回鍵 - <TopBarReturnObj>\n" +
        "元寶 - <TopBarGoldObj>\n" +
        "銀幣 - <TopBarMoneyObj>\n" +
        "行動力 - <TopBarStaminaObj>\n" +
        "軍令 - <TopBarSealObj>\n" +
        "軍糧 - <TopBarFoodObj>\n" +
        "卡牌數量 - <TopBarQuantityObj>\n" +
        "等級經驗 - <TopBarLevelObj>\n" +
        "集賢令 - <TopBarCollectObj>\n" +
        "探索 - <TopBarExploreObj>\n" +
        "教學 - <TopBarTeachObj>\n")]
    public TopBarObj[] AddObjs;
    // 添加的顯示物件, <Type, Prefab>
    protected IDictionary<TopBarObj, BaseTopBarObj> Objs;

    protected virtual void Awake()
    {
        NewObjs();
    }

    void NewObjs()
    {
        Objs = new Dictionary<TopBarObj, BaseTopBarObj>();
        for (int i = 0; i < AddObjs.Length; ++i)
        {
            AddTopBarObj(AddObjs[i]);
        }
    }
    
    public override void AwakeStage()
    {
        // Builds the dictionary here if AwakeStage runs before Awake has created it.
        if (Objs == null) { NewObjs(); }

        foreach (var obj in Objs)
        {
            // Initial subscribes first, so the snapshot that ResetObj draws is followed by live
            // updates.
            obj.Value.Initial();
            obj.Value.ResetObj();
        }

    }

    public override void EndStage()
    {
        foreach (var obj in Objs)
        {
            obj.Value.Delect();
        }
    }

    /// <summary>
    /// 添加TopBar添加物件
    /// </summary>
    public void AddTopBarObj(TopBarObj type)
    {
        // Duplicate entries in AddObjs are skipped with a warning, so each type maps to exactly
        // one widget.
        if (Objs.ContainsKey(type))
        {
            DebugEx.LogWarning("重複的Type: " + type);
            return;
        }
        // A child already named after the enum value is reused. Only when none exists is the
        // prefab at Resources path TopBar/Prefab/<type> instantiated under the bar; for example,
        // TopBarGoldObj loads TopBar/Prefab/TopBarGoldObj.
        GameObject obj = transform.ExBindGameObject(type.ToString());
        if (obj == null)
        {
            GameObject prefab = (GameObject)Resources.Load("TopBar/Prefab/" + type.ToString(), typeof(GameObject));
            obj = gameObject.ExAddChild(prefab);
        }
        Objs.Add(type, obj.GetComponent<BaseTopBarObj>());
    }

    /// <summary>
    /// 取得TopBar添加物件
    /// </summary>
    public BaseTopBarObj GetTopBarObj(TopBarObj type)
    {
        if (!Objs.ContainsKey(type)) return null;
        return Objs[type];
    }

    /// <summary>
    /// 刪除TopBar添加物件
    /// </summary>
    public void DelectTopBarObj(TopBarObj type)
    {
        if (Objs.ContainsKey(type))
        {
            Destroy(Objs[type].gameObject);
            Objs.Remove(type);
        }
    }

    /// <summary>
    /// 顯示TopBar添加物件
    /// </summary>
    public void ShowTopBarObj(params TopBarObj[] types)
    {
        // Every widget is hidden first, so the arguments form the complete visible set. Types not
        // in Objs are ignored, and a call with no arguments hides everything.
        foreach (var obj in Objs)
        {
            obj.Value.gameObject.SetActive(false);
        }
        for (int i = 0; i < types.Length; ++i)
        {
            if (Objs.ContainsKey(types[i]))
            {
                Objs[types[i]].gameObject.SetActive(true);
            }
        }
    }
    #region 接收按扭事件
    /// <summary>
    /// Shows the loading page, then restores the previous scene, running the two in sequence.
    /// </summary>
    public virtual void OnSendTopBarBackMessage()
    {
        CoroutineEx.StartCoroutine(CoroutineEx.SerialRoutines(
                    MainControl.Instance.ShowLoadPage(),
                    StageManager.RestoreLastScene()));
    }
    public virtual void OnSendTopBarHomeMessage()
    {
        CoroutineEx.StartSerialRoutines(
            MainControl.Instance.ShowLoadPage(),
            StageManager.ChangeScene(SID.MainMenuController, null, true));
    }
    public virtual void OnSendTopBarTeachMessage()
    {
    }
    #endregion
}

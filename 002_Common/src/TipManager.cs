/*
 * Static helper that creates tip prefabs loaded from Resources under Tip/ and places them on the
 * canvas or on a given target. ShowTip keeps one shared tip, which is reused while the kind stays
 * the same and replaced when it changes; updateTip and HideTip act on this tip. ShowNewTip and the
 * item helpers build a separate instance each time, so several can be shown at once. Every display
 * goes through setTipAndShow, which sets the text, waits for layout and then clamps the position
 * inside the canvas.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Assets.Tip.Scripts.Events;
using Common.Settings;
using Engine.Utility;

/// <summary>
/// 獨立tip模組,所有Tip顯示都使用此呼叫方法
/// </summary>
public class TipManager
{

    /// <summary>
    /// The shared tip. Its name is set to the TipID string and compared to decide whether it can be
    /// reused.
    /// </summary>
    static private GameObject tip;
    static string _canvasName = "Canvas";
    static int START_X;
    /// <summary>
    /// Item lists start at this y and step down by TIP_HEIGH per row. START_X has no initializer,
    /// so it stays at its default.
    /// </summary>
    static int START_Y = 158;
    static int TIP_HEIGH = 70;
    static int itemMaxLen = 9;//物品Tip最大個數
    //事件委任
    public static TipEvents TipDataEvents{ get; private set; }

    /// <summary>
    /// Tip顯示.
    /// </summary>
    /// <param name="id">根據id不同Tip樣式</param>
    /// <param name="text">Tip顯示的stirng</param>
    /// <param name="pos">預定顯示位置</param>
    public static void ShowTip(Tip.TipID id, string text, Vector3 pos, GameObject target = null)
    {
        // An inactive target shows nothing.
        if (target != null && !target.activeInHierarchy)
        {
            return;
        }

        // Created lazily on the first ShowTip, before the shared tip can exist, so HideTip always
        // finds it when a shared tip is set.
        if (TipDataEvents == null)
        {
            TipDataEvents = new TipEvents();
        }

        if (tip == null)
        {
            CreateTip(id.ToString(), target);
        }
        else
        {
            // A tip of another kind is replaced; one of the same kind is reused.
            if (!tip.name.Equals(id.ToString()))
            {
                CreateTip(id.ToString(), target);
            }
        }

        if (tip != null)
        {
            CoroutineEx.StartCoroutine(setTipAndShow(tip, text, pos));
        }
    }

    /// <summary> 資源顯示 </summary>
    /// <param name="useNew">true:因為需要顯示多個,需要保留上個tip.</param>
    public static void ShowResourceTip(int value, Graphic targetUI, bool useNew = false, GameObject target = null)
    {
        ShowResourceTip(value, targetUI.rectTransform.position, useNew, target);
    }

    /// <summary> 資源顯示 </summary>
    /// <param name="useNew">true:因為需要顯示多個,需要保留上個tip.</param>
    public static void ShowResourceTip(int value, Vector3 pos, bool useNew = false, GameObject target = null)
    {
        // Zero shows nothing. For example, -25 gives the reduce prefab with the text -25, and 25
        // gives the add prefab with +25.
        if (value == 0)
        {
            return;
        }

        Tip.TipID tipid;
        string str;
        if (value > 0)
        {
            tipid = Tip.TipID.TopTipAdd;
            str = "+";
        }
        else
        {
            // minus.
            tipid = Tip.TipID.TopTipReduce;
            str = "-";
        }

        str += (Math.Abs(value)).ToString();

        // useNew keeps earlier tips on screen by making a fresh instance instead of reusing the
        // shared one.
        if (useNew)
            ShowNewTip(tipid, str, pos, target);
        else
            ShowTip(tipid, str, pos, target);
    }

    /// <summary> 單一物品顯示 </summary>
    public static void ShowSingleItemTip(IResourceItem item, Vector3 pos)
    {
        Tip.TipID tipid = getItemPrefabID(item.Count);
        string str = item.ToString();
        ShowNewTip(tipid, str, pos);
    }


    /// <summary>   
    /// 後端資料物品顯示
    /// </summary>
    public static void ShowComplexItemTip(Json data)
    {
        Tip.TipID tipid;
        string str;
        Vector3 targetPos;

        int maxItem = 0;
        maxItem = data.Count;

        bool useOver = false;
        // Past nine items only nine tips appear, and the ninth is replaced by a summary string
        // filled with the full count. For example, 12 items give eight items plus a summary of 12.
        if (maxItem > itemMaxLen)
        {
            maxItem = itemMaxLen;
            useOver = true;
        }


        for (int i = 0; i < maxItem; i++)
        {
            IResourceItem item = Engine.Resource.ResourceManager.GetResoureItemFromServer(data[i]);
            tipid = getItemPrefabID(item.Count);

            string valueSrr;
            int value = item.Count;
            // Positive counts get an explicit plus sign; zero and negative counts print as they
            // are, for example 0 or -3.
            if (value > 0)
            {
                valueSrr = "+" + value.ToString();
            }
            else //(value <= 0)
            {
                valueSrr = value.ToString();
            }

            if (useOver && i == maxItem - 1)
            {
                str = StringExtension.ExCombineString(SBSettings.String[2109].Msg, data.Count);
            }
            else
            {
                str = item.ResourceName + valueSrr;
            }

            // Rows go down by 70 from 158: 158, 88, 18 and so on, down to -402 for the ninth.
            int y = START_Y - (i * TIP_HEIGH);
            targetPos = new Vector3(START_X, y, 0);

            ShowNewTip(tipid, str, targetPos);
        }
    }


    /// <summary>
    /// Uses the same layout and cap as ShowComplexItemTip, for items that are already built.
    /// </summary>
    public static void ShowIResourceItemsTip(IResourceItem[] items)
    {
        Tip.TipID tipid;
        string str;
        Vector3 targetPos;

        int maxItem = 0;
        maxItem = items.Length;

        bool useOver = false;
        if (maxItem > itemMaxLen)
        {
            maxItem = itemMaxLen;
            useOver = true;
        }

        for (int i = 0; i < maxItem; i++)
        {
            IResourceItem item = items[i];
            tipid = getItemPrefabID(item.Count);

            string valueSrr;
            int value = item.Count;
            if (value > 0)
            {
                valueSrr = "+" + value.ToString();
            }
            else //(value <= 0)
            {
                valueSrr = value.ToString();
            }

            if (useOver && i == maxItem - 1)
            {
                str = StringExtension.ExCombineString(SBSettings.String[2109].Msg, items.Length);
            }
            else
            {
                str = item.ResourceName + valueSrr;
            }

            int y = START_Y - (i * TIP_HEIGH);
            targetPos = new Vector3(START_X, y, 0);

            ShowNewTip(tipid, str, targetPos);
        }
    }

    /// <summary>
    /// Shows a single item at the first row position, without the cap or the summary.
    /// </summary>
    public static void ShowIResourceItemTip(IResourceItem items)
    {
        Tip.TipID tipid;
        string str;
        Vector3 targetPos;
        IResourceItem item = items;

        tipid = getItemPrefabID(item.Count);
        string valueSrr;
        int value = item.Count;
        if (value > 0)
        {
            valueSrr = "+" + value.ToString();
        }
        else //(value <= 0)
        {
            valueSrr = value.ToString();
        }

        str = item.ResourceName + valueSrr;

        int y = START_Y;
        targetPos = new Vector3(START_X, y, 0);

        ShowNewTip(tipid, str, targetPos);
    }

    /// <summary>
    /// 靠value (正負)決定用哪個預製物
    /// </summary>
    private static Tip.TipID getItemPrefabID(int value)
    {
        // A count of 0 uses the reduce prefab.
        if (value > 0)
        {
            return Tip.TipID.ItemTipAdd;
        }
        else //(value <= 0)
        {
            return Tip.TipID.ItemTipReduce;
        }
    }


    public static void ShowNewTip(Tip.TipID id, string text, Vector3 pos, GameObject target = null)
    {
        if (target != null && !target.activeInHierarchy)
        {
            return;
        }

        GameObject newtip = CreateNewTip(id.ToString(), target);
        CoroutineEx.StartCoroutine(setTipAndShow(newtip, text, pos));
    }

    private static IEnumerator setTipAndShow(GameObject obj, string text, Vector3 pos)
    {
        // The tip is parked off screen while the text is set, then placed after two frames, so its
        // rect has its final size for the clamp in getTipPos.
        obj.transform.ExSetHighestOrder();
        obj.transform.position = new Vector3(-900, -900);
        obj.GetComponent<TipBase>().ShowTip(text);
        yield return 0;
        yield return 0;
        obj.transform.position = getTipPos(obj, pos);
    }

    private static Vector3 getTipPos(GameObject obj, Vector3 pos)
    {
        // Without the canvas the requested position is used unclamped.
        GameObject canvas = GameObject.Find(_canvasName);

        if (canvas == null)
        {
            DebugEx.LogWarning("ShowTip : Canvas is Null");
            return pos;
        }

        float canvsWidthHalf = canvas.GetComponent<RectTransform>().rect.width / 2;
        float canvsHeightHalf = canvas.GetComponent<RectTransform>().rect.height / 2;

        float tipWidthHalf = obj.GetComponent<RectTransform>().rect.width / 2;
        float tipHeight = obj.GetComponent<RectTransform>().rect.height;

        int offset = 10;

        // 左側
        float wleft = -(canvsWidthHalf) + tipWidthHalf;
        // X is clamped to half the canvas width. For example, with a canvas of 1280 and a tip of
        // 200, -600 becomes -530 and 600 becomes 530.
        if (pos.x < wleft)
        {
            pos.x = wleft + offset;
        }
        // 右側
        else if (pos.x + tipWidthHalf > canvsWidthHalf)
        {
            pos.x = canvsWidthHalf - (tipWidthHalf + offset);
        }

        // 下邊
        float wBottom = canvsHeightHalf - tipHeight;
        // The y clamp assumes the pivot is at the tip's top, so tip height is subtracted from both
        // bounds.
        if (pos.y > wBottom)
        {
            // For example, with a canvas height of 720 and a tip of 80, the bottom bound is 280,
            // so 300 becomes 270; -300 gives 380, which is over 360, so it becomes -270.
            pos.y = wBottom - offset;
        }
        // 上邊
        else if (Math.Abs(pos.y) + tipHeight > canvsHeightHalf)
        {
            pos.y = -(canvsHeightHalf - tipHeight - offset);
        }

        return pos;
    }

    static private void CreateTip(string id, GameObject target = null)
    {
        DebugEx.Log("CreateTip");
        GameObject tipOwner;
        if (target != null)
        {
            tipOwner = target;
        }
        else
        {
            tipOwner = GameObject.Find(_canvasName);
        }

        // Without an owner, the existing shared tip is left as it is.
        if (tipOwner == null)
        {
            DebugEx.LogWarning("ShowTip : Canvas is Null");
            return;
        }


        // The previous shared tip is destroyed before the new kind is created, so only one shared
        // tip exists.
        if (tip != null)
        {
            GameObject.Destroy(tip);
        }

        GameObject tipResources = getTipPrefab(id);
        if (tipResources != null)
        {
            tip = tipOwner.ExAddChild(tipResources);
            tip.name = id;
        }
        else
        {
            DebugEx.LogWarning("ShowTip : not Resources data");
        }
    }

    static private GameObject CreateNewTip(string id, GameObject target = null)
    {
        DebugEx.Log("CreateTip");
        GameObject tipOwner;
        if (target != null)
        {
            tipOwner = target;
        }
        else
        {
            tipOwner = GameObject.Find(_canvasName);
        }

        // Returns null when no owner or prefab is found, and the shared tip is left untouched.
        if (tipOwner == null)
        {
            DebugEx.LogWarning("ShowTip : Canvas is Null");
            return null;
        }

        GameObject tipResources = getTipPrefab(id);
        if (tipResources != null)
        {
            GameObject newTip = tipOwner.ExAddChild(tipResources);
            newTip.name = id;
            return newTip;
        }
        return null;
    }

    /// <summary>
    /// Updates the tip.
    /// </summary>
    /// <param name="str">String.</param>
    public static void updateTip(string str)
    {
        // Only the shared tip is updated; instances from ShowNewTip are not tracked.
        if (tip != null)
        {
            tip.GetComponent<TipBase>().UpdateTip(str);
        }
    }


    /// <summary>
    /// Hides the tip. 關閉tip不顯示的接口
    /// </summary>
    public static void HideTip()
    {
        if (tip != null)
        {
            // Hiding needs a TextTipController on the shared tip; without one, nothing is
            // dispatched or hidden.
            TextTipController ttc = tip.GetComponent<TextTipController>();
            if (ttc == null)
            {
                DebugEx.LogWarning("HideTip : Tip is not find TextTipController component");
                return;
            }

            //先通知事件
            TipDataEvents.DispatchCallback(TipDataType.UDPATE, null);
            ttc.HideTip();
        }
    }

    /// <summary>
    /// 載入tip的prefab.
    /// </summary>
    /// <returns>載入的物件</returns>
    /// <param name="id">判斷tip的樣式(資源的主要依據)</param>
    static private GameObject getTipPrefab(string id)
    {
        // Loads the prefab at Tip/ plus the id from Resources; a missing prefab returns null.
        GameObject tipResources = Resources.Load("Tip/" + id, typeof(GameObject)) as GameObject;
        return tipResources;
    }
}

/*
 * Displays one reward-track slot: an icon, the required win count, masks for claimed and
 * not-opened states, and a highlight frame. PVPRewardList resets each slot before applying state,
 * and reads its count text back to draw the progress bar.
 */
using UnityEngine;
using Engine.Resource;
using UnityEngine.UI;
using HeavyDutyInspector;

public class PVPRewardListItem : MonoBehaviour {
    [Comment("遮罩群組")]
    public GameObject MaskGroup;
    [Comment("獎勵尚未開放")]
    public GameObject MaskUnopen;
    [Comment("獎勵已領取")]
    public GameObject MaskGotAlready;
    [Comment("須達成次數")]
    public Text[] Times; 
    [Comment("下一個領取的光特效")]
    public GameObject Frame;
    [Comment("放置獎勵圖片")]
    public GameObject Icon;
    
    public void Initialize() {
        Reset();
    }

    /// <summary>
    /// Returns the slot to its blank state; Initialize does the same.
    /// </summary>
    public void Reset()
    {
        Frame.SetActive(false);
        SetIcon();
        HasGet(false);
        Unopen(false);
        SetTimes("?");
    }

    public void SetIcon(IResourceItem item = null)
    {
        if (item != null){
            GameObject obj = item.AddResourceIconObj(Icon);
            obj.transform.localScale = new Vector3(0.9f, 0.9f, 1f);            
        }
        else
        {
            // A null item removes every icon child; Unity's Destroy takes effect at the end of the
            // frame.
            foreach (Transform t in Icon.transform) {
                Destroy(t.gameObject);
            }
        }
    }
    public void SetTimes(string times)
    {
        // Only Times[0] is written, and GetTimes reads the same element, so the bar math depends
        // on this text holding a number.
        Times[0].text = times;
    }
    public string GetTimes()
    {
        return Times[0].text;
    }
    public void HasGet(bool hasGot){
        // HasGet and Unopen both drive the shared MaskGroup, so whichever of them is called last
        // decides whether the mask group is visible.
        MaskGroup.SetActive(hasGot);
        MaskGotAlready.SetActive(hasGot);
    }
    public void Unopen(bool unopen)
    {
        MaskGroup.SetActive(unopen);
        MaskUnopen.SetActive(unopen);
    }
    /// <summary>
    /// 回傳值為 該項目是否可領獎
    /// </summary>
    /// <returns></returns>
    public bool IsOpen()
    {
        // activeSelf is read because activeInHierarchy also reads false when a parent is inactive,
        // which would count a slot as open.
        return !MaskUnopen.activeSelf;
    }
}

/*
 * Plays a popup for each gained resource item in turn, then closes itself. The static Show sets
 * IsShow and adds the stage with the items, and ShowStage stores them and reveals the panel.
 * StartTipsAnimation then creates a board under the ResourceItem animator for each item, plays the
 * move animation for 1.2 seconds and destroys the board. Afterwards RemovePanel clears the flag
 * and removes the stage.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using Common.Settings;

using Engine;
using Engine.Stage;
using Engine.Utility;

/// <summary>
/// 跳出提示
/// </summary>
public class JumpTipsPanel : BaseStage {
    /// <summary>
    /// 正常移動速度
    /// </summary>
    public static float SPEED_NOMAL = 1f;

    /// <summary>
    /// Set by Show and cleared by RemovePanel, independently of the stage's actual state.
    /// </summary>
    private static bool _isShow = false;
    /// <summary>
    /// 是否已開啟
    /// </summary>
    public static bool IsShow {
        get { return JumpTipsPanel._isShow; }
    }

    private IResourceItem[] _resourceItems;

    /// <summary>
    /// 資源Item
    /// </summary>
    public Animator ResourceItem;

    public override void AwakeStage() {
        // Kept hidden at y = -260 until ShowStage activates it.
        gameObject.SetActive(false);
        gameObject.transform.localPosition = new Vector3(0, -260f, 0);
    }

    public override IEnumerator ShowStage(SID fromSid, object[] param) {
        _resourceItems = (IResourceItem[])param[0];
        
        transform.ExSetHighestOrder();
        gameObject.SetActive(true);
        yield return StartCoroutine(StartTipsAnimation());
    }

    /// <summary>
    /// 啟動Tips動畫
    /// </summary>
    private IEnumerator StartTipsAnimation() {
        
        for (int i = 0; i < _resourceItems.Length; ++i) {
            GameObject showIcon = _resourceItems[i].AddResourceBoardObj(ResourceItem.gameObject, new ResourceItemBoardStruc("獲得", BoardItemType.RED));
            showIcon.name = "ResourceItemBoard";
            // Waits one frame between creating the board and starting the animation.
            yield return 0;
            ResourceItem.Play("GetItem_move");
            // Each item takes one frame plus 1.2 s, so three items take about 3.6 s.
            yield return new WaitForSeconds(1.2f);
            // Returns the animator to Empty so the next item replays the move from the start.
            ResourceItem.Play("Empty");
            if (showIcon != null) {
                Destroy(showIcon);
            }
        }

        yield return StartCoroutine(RemovePanel());
    }

    public static IEnumerator Show(IResourceItem[] items) {
        // Null items leave IsShow false and open nothing. An empty array opens the stage, which
        // removes itself immediately.
        if (items == null) {
            yield break;
        }

        _isShow = true;
        yield return CoroutineEx.StartCoroutine(StageManager.AddStage(SID.JumpTipsPanel, new object[] { items }));
    }

    public static IEnumerator RemovePanel() {
        _isShow = false;
        // Returns RemoveStage's enumerator directly, so the flag clears as soon as RemovePanel is
        // called, before the removal runs.
        return StageManager.RemoveStage(SID.JumpTipsPanel);
    }
}

/*
 * Abstract tip component. Subclasses supply showing and updating the text, DestoryWhenDone
 * destroys the tip's GameObject, and pausing the app hides the current tip through TipManager.
 */
using UnityEngine;
using HeavyDutyInspector;

/// <summary>
/// Tip
/// 注意：Tip本身可能會有縮放、左右翻轉等動畫，請勿設定RectTransform
/// </summary>
public abstract class TipBase : MonoBehaviour {

    public abstract void ShowTip(string tip);

    public abstract void UpdateTip(string str);
    
    public void DestoryWhenDone() {
        Destroy(gameObject);
    }

    private void OnApplicationPause(bool paused) {
        TipManager.HideTip();
    }
}

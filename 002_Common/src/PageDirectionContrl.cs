/*
 * Shows or hides a left and a right arrow, either from flags passed in or from a position compared
 * with the 0.1 and 0.9 thresholds.
 */
using UnityEngine;

public class PageDirectionContrl : MonoBehaviour
{
    public Animator ArrowLeft;
    public Animator ArrowRight;

    /// <summary>
    /// 開關方向鍵
    /// view刷新後，要求開關方向鍵
    /// </summary>
    /// <param name="left"></param>
    /// <param name="right"></param>
    public void UpdateCheck(bool left , bool right)
    {
        ArrowLeft.gameObject.SetActive(left);
        ArrowRight.gameObject.SetActive(right);
    }

    /// <summary>
    /// 開關方向鍵
    /// 測試查詢本次位置，要求開關方向鍵
    /// </summary>
    public void CheckPosition(Vector2 test)
    {
        // For example, x = 0.5 shows both arrows, x = 0.05 hides the left one and x = 0.95 hides
        // the right one.
        var state = test.x > 0.1;
        ArrowLeft.gameObject.SetActive(state);

        state = test.x < 0.9;
        ArrowRight.gameObject.SetActive(state);
    }

    /// <summary>
    /// 開關方向鍵
    /// 測試查詢本次位置，要求開關方向鍵
    /// 反向，上下左右
    /// </summary>
    public void CheckPositionByY(Vector2 test)
    {
        // Both results are negated: y = 0.05 shows only the left arrow, y = 0.5 hides both and y =
        // 0.95 shows only the right arrow.
        var state = test.y > 0.1;
        ArrowLeft.gameObject.SetActive(!state);

        state = test.y < 0.9;
        ArrowRight.gameObject.SetActive(!state);
    }
}

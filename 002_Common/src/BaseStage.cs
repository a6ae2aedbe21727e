using UnityEngine;
using System.Collections;

/// <summary>
/// 場景
/// </summary>
public class BaseStage : MonoBehaviour
{
    /// <summary>
    /// 場景被管理者初始化後會被呼叫
    /// </summary>
    public virtual void AwakeStage()
    { }
    /// <summary>
    /// 場景初次初始化完成後會被呼叫
    /// </summary>
    /// <param name="fromSid"></param>
    /// <returns></returns>
    public virtual IEnumerator ShowStage(SID fromSid, object[] param)
    {
        // Default shows nothing and finishes at once; stages override this for their entry
        // behaviour.
        yield break;
    }

    /// <summary>
    /// 還原場景
    /// </summary>
    /// <param name="fromSid"></param>
    /// <returns></returns>
    public virtual IEnumerator RestoreStage(SID fromSid, object[] param)
    {
        // Unless overridden, restoring behaves the same as a first show.
        return ShowStage(fromSid, param);
    }
    /// <summary>
    /// 場景銷毀時呼叫
    /// </summary>
    public virtual void EndStage()
    { }
    /// <summary>
    /// 隱藏場景呼叫(統一視覺回饋)
    /// </summary>
    /// <returns></returns>
    public virtual IEnumerator HideStage()
    {
        yield break;
    }
}

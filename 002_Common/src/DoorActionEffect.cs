/*
 * Plays the fly animation that shows basic resources being spent, as a coroutine that ends only
 * when an animation event calls Done. The root Animator and every extra Effects animator get the
 * same speed, which is faster in auto mode.
 */
using System.Collections;
using UnityEngine;
using Engine.Utility;

[RequireComponent(typeof(Animator))]
public class DoorActionEffect : BasePage
{
    #region inspector

    public Animator[] Effects;

    #endregion

    #region field

    private bool _wait;

    #endregion

    /// <summary>
    /// 播放行動扣除基本資源動畫
    /// </summary>
    /// <param name="basic"></param>
    /// <returns></returns>
    public IEnumerator PlayFlyResources(IResourceItem[] basic, bool autoMode)
    {
        float playSpeed = autoMode ? DoorChooseDoor.AUTO_SPEED : DoorChooseDoor.NORMAL_SPEED;
        var animator = GetComponent<Animator>();

        animator.speed = playSpeed;
        Effects.ForEach(e => e.speed = playSpeed);
        animator.SetTrigger("fly");

        // The loop checks this flag once per frame until Done, raised by the clip's animation
        // event, clears it.
        _wait = true;
        while (_wait)
        {
            yield return null;
        }

    }

    /// <summary>
    /// Animation Event
    /// </summary>
    public void Done()
    {
        _wait = false;
    }

}

/*
 * Lets a coroutine wait for one animation to finish. Show activates the object and yields every
 * frame until Done, called from the animation, deactivates it and clears the flag.
 */
using System.Collections;
using UnityEngine;
/// <summary>
/// 節目單一事件的動畫控制
/// </summary>
public class SingleAnimationController : MonoBehaviour
{

    bool _wait;

    public IEnumerator Show() {
        gameObject.SetActive(true);
        // If Done is never called, Show never ends.
        _wait = true;
        while (_wait)
        {
            yield return null;
        }
    }

    /// <summary>
    /// 由 animation 呼叫
    /// </summary>
    public void Done() {
        gameObject.SetActive(false);
        _wait = false;
    }
}

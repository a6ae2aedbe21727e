/*
 * Shows the rise or fall of a player's four stat values as effect animations, played one at a time
 * in a cycle. RefreshAnimations rebuilds the play list from the values. The first entry plays at
 * once if the object is active, or otherwise when OnEnable runs. PlayNextEffect moves the cycle on
 * by one entry.
 */
using System.Collections.Generic;
using Battle.Datas;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Animator))]
public class BattlePlayerStatusEffectAC : MonoBehaviour
{
    [Comment("[技,力,敏,精]上升動畫",CommentType.Info)]
    public Animator[] UpEffects;
    [Comment("[技,力,敏,精]下降動畫",CommentType.Info)]
    public Animator[] DownEffects;

    /// <summary>
    /// Index in _playList of the effect now playing.
    /// </summary>
    private int _playIndex;

    private Animator _animator;

    private Animator animator
    {
        get
        {
            if (_animator == null)
            {
                _animator = GetComponent<Animator>();
            }
            return _animator;
        }
    }

    private List<Animator> _playList = new List<Animator>(); 

    private void OnEnable()
    {
        CheckAndPlayEffect();
    }

    public void RefreshAnimations(float[] values)
    {
        // Playback is skipped while inactive; OnEnable starts the list later.
        if (gameObject.activeInHierarchy)
        {
            animator.Play("stop");
        }
        _playIndex = 0;
        _playList.Clear();

        UpEffects.ForEach(u=>ResetEffect(u));
        DownEffects.ForEach(d=>ResetEffect(d));

        // The four values match the four entries of each effect array: a positive value adds the
        // up effect, a negative one the down effect, and zero adds nothing.
        for (int i = 0; i < 4; i++)
        {
            var value = values[i];
            if (value > 0)
            {
                UpEffects[i].gameObject.SetActive(true);
                _playList.Add(UpEffects[i]);
            }
            else if (value < 0)
            {
                DownEffects[i].gameObject.SetActive(true);
                _playList.Add(DownEffects[i]);
            }
        }
        CheckAndPlayEffect();
    }

    private void CheckAndPlayEffect()
    {
        if (gameObject.activeInHierarchy && _playList.Count > 0)
        {
            animator.Play("playing");
            _playList[0].Play("play");
        }
    }

    private void ResetEffect(Animator a)
    {
        if (a.gameObject.activeSelf)
        {
            a.gameObject.SetActive(false);
        }
    }

    public void PlayNextEffect()
    {
        if (_playList.Count == 0)
        {
            animator.Play("stop");
            return;
        }
        // A single effect just keeps playing.
        if (_playList.Count == 1)
        {
            return;
        }
        _playList[_playIndex].Play("idle");
        // Wraps round: with three entries, index 2 moves back to 0.
        _playIndex = (_playIndex + 1) % _playList.Count; 
        _playList[_playIndex].Play("play");
    }
}

/*
 * Runs a card carousel with five visible card slots plus one spare card parked just off-screen.
 * OnNext and OnLast lock input, play parallel move, scale and mask-fade tweens that shift every
 * card by one slot, and then rotate the arrays so that _currentObjs[2] is again the centred card.
 * _canChange blocks any new move until the running one ends, and the frame light is hidden while
 * cards are moving. Initial, called from AwakeStage, creates the cards and _frameLight, so it must
 * run before ShowStage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using Common.Settings;
using Engine;
using Engine.Utility;
using Engine.Datas;
using Engine.Stage;
using LinqTools;
using DG.Tweening;

public class CreateSelectCard : BaseStage
{
    protected CreateController _createController = null;

    [HeavyDutyInspector.Comment("卡片結構", HeavyDutyInspector.CommentType.Info)]
    public GameObject CardObjSource = null;
    /// <summary>
    /// Visible cards in left-to-right slot order; index 2 is the centre slot at x = 0.
    /// </summary>
    protected Transform[] _currentObjs = null;
    /// <summary>
    /// Spare card kept one slot beyond an edge, ready to slide in on the next move.
    /// </summary>
    protected Transform _readyObj = null;
    /// <summary>
    /// Input lock: false from the start of a move until its tweens finish.
    /// </summary>
    private bool _canChange;
    private GameObject _frameLight;

    [HeavyDutyInspector.Comment("切換時間", HeavyDutyInspector.CommentType.Info)]
    public float duration = 0.4f;
    
    public override void AwakeStage()
    {
        // If the controller is not found, this returns early, so Initial is not run and the object
        // is not deactivated.
        _createController = Engine.Stage.StageManager.GetStage(SID.CreateController) as CreateController;

        if (_createController == null)
        {
            DebugEx.LogError("CreateSelectCard : CreateController is Not Find");
            return;
        }

        Initial();
        _canChange = true;

        gameObject.SetActive(false);
    }
    
    public override IEnumerator ShowStage(SID fromSid, object[] param)
    {
        gameObject.SetActive(true);
        _frameLight.SetActive(true);
        yield break;
    }

    public override void EndStage(){}

    public override IEnumerator HideStage()
    {
        gameObject.SetActive(false);
        yield break;
    }

    protected virtual void Initial()
    {
        GameObject scroll = transform.ExBindGameObject("ScrollPanel");
        _frameLight = transform.ExBindGameObject("frameLight");
        // Slot x positions follow -580 + 290 * i, which gives -580, -290, 0, 290 and 580 for i = 0
        // to 4, so 290 is the spacing between slots.
        _currentObjs = new Transform[5];
        for (int i = 0; i < _currentObjs.Length; i++)
        {
            _currentObjs[i] = scroll.ExAddChildLowestOrder(CardObjSource).transform;
            _currentObjs[i].GetComponent<RectTransform>().anchoredPosition = new Vector3(-580 + 290 * i, 0, 0);
        }
        // Only the centre card is set to full scale with its HideMask hidden; the other cards keep
        // whatever scale and mask the prefab has.
        _currentObjs[2].localScale = new Vector3(1, 1, 1);
        _currentObjs[2].ExBindComponent<CanvasGroup>("HideMask").alpha = 0;

        _readyObj = scroll.ExAddChildLowestOrder(CardObjSource).transform;
        // 580 + 290 = 870, one slot to the right of the last visible card.
        _readyObj.GetComponent<RectTransform>().anchoredPosition = new Vector3(580 + 290, 0, 0);
    }

    protected virtual void OnNextEvent() {  }
    protected virtual void OnLastEvent() {  }

    public void OnNext()
    {
        if (!_canChange)
            return;

        // The lock is taken before the coroutine starts, so a second click in the same frame
        // returns at the check above.
        _canChange = false;
        _frameLight.SetActive(false);
        OnNextEvent();
        CoroutineEx.StartCoroutine(Next());
    }

    private IEnumerator Next()
    {
        IList<IEnumerator> actions = new List<IEnumerator>();
        for (int i = 0; i < _currentObjs.Length; i++)
        {
            Vector3 oldPos = _currentObjs[i].localPosition;
            // Each card moves one slot left; for example, the centre card goes from 0 to -290.
            Vector3 targetPos = new Vector3(oldPos.x - 290, 0);
            actions.Add(MoveTween(_currentObjs[i], oldPos, targetPos));
        }
        // The card leaving the centre shrinks to 0.9 and is masked, while card 3, which is
        // arriving at the centre, grows to 1 and is unmasked.
        actions.Add(ScaleTween(_currentObjs[2], Vector3.one, new Vector3(0.9f, 0.9f, 0.9f)));
        actions.Add(ScaleTween(_currentObjs[3], new Vector3(0.9f, 0.9f, 0.9f), Vector3.one));
        actions.Add(_currentObjs[2].ExCanvasGroupDOFade("HideMask", 1, duration).ExWaitForCompletion());
        actions.Add(_currentObjs[3].ExCanvasGroupDOFade("HideMask", 0, duration).ExWaitForCompletion());
        // The spare is snapped to the right edge (870) and slides into the rightmost slot (580),
        // wherever it was parked before.
        actions.Add(MoveTween(_readyObj, new Vector3(870, 0, 0), new Vector3(580, 0, 0)));

        var action = new IEnumerator[actions.Count];

        for (int i = 0; i < action.Length; i++)
        {
            action[i] = actions[i];
        }
        // Waits until every tween has finished; each one lasts duration seconds.
        yield return CoroutineEx.StartParallelRoutines(action);

        // Rotates left. Old card 0, now at -870, becomes the spare, and the old spare, now at 580,
        // becomes card 4, so the array order matches the new positions again.
        Transform tempObj = _readyObj;
        _readyObj = _currentObjs[0];
        for (int i = 1; i < _currentObjs.Length; i++)
        {
            _currentObjs[i - 1] = _currentObjs[i];
        }
        _currentObjs[_currentObjs.Length - 1] = tempObj;

        _canChange = true;
        _frameLight.SetActive(true);
    }

    public void OnLast()
    {
        if (!_canChange)
            return;

        _canChange = false;
        _frameLight.SetActive(false);
        OnLastEvent();
        CoroutineEx.StartCoroutine(Last());
    }

    private IEnumerator Last()
    {
        IList<IEnumerator> actions = new List<IEnumerator>();
        for (int i = 0; i < _currentObjs.Length; i++)
        {
            Vector3 oldPos = _currentObjs[i].localPosition;
            Vector3 targetPos = new Vector3(oldPos.x + 290, 0);
            actions.Add(MoveTween(_currentObjs[i], oldPos, targetPos));
        }
        // Mirror of Next: card 1, which is moving into the centre, grows and is unmasked, while
        // the old centre card shrinks and is masked.
        actions.Add(ScaleTween(_currentObjs[1], new Vector3(0.9f, 0.9f, 0.9f), Vector3.one));
        actions.Add(ScaleTween(_currentObjs[2], Vector3.one, new Vector3(0.9f, 0.9f, 0.9f)));
        actions.Add(_currentObjs[2].ExCanvasGroupDOFade("HideMask", 1, duration).ExWaitForCompletion());
        actions.Add(_currentObjs[1].ExCanvasGroupDOFade("HideMask", 0, duration).ExWaitForCompletion());
        // The spare is snapped to the left edge and slides into slot -580.
        actions.Add(MoveTween(_readyObj, new Vector3(-870, 0, 0), new Vector3(-580, 0, 0)));

        var action = new IEnumerator[actions.Count];

        for (int i = 0; i < action.Length; i++)
        {
            action[i] = actions[i];
        }
        yield return CoroutineEx.StartParallelRoutines(action);

        Transform tempObj = _readyObj;

        // Rotates right. Old card 4, now at 870, becomes the spare, and the old spare becomes card
        // 0 at -580.
        _readyObj = _currentObjs[_currentObjs.Length - 1];
        for (int i = _currentObjs.Length - 1; i > 0; i--)
        {
            _currentObjs[i] = _currentObjs[i - 1];
        }
        _currentObjs[0] = tempObj;

        _canChange = true;
        _frameLight.SetActive(true);
    }

    public IEnumerator MoveTween(Transform target, Vector3 oldPos, Vector3 targetPos)
    {
        // The start position is set first, so a card that was parked on the other side jumps to
        // the start before it moves.
        target.localPosition = oldPos;
        yield return target.DOLocalMove(targetPos, duration).WaitForCompletion();
    }

    public IEnumerator ScaleTween(Transform target, Vector3 oldScale, Vector3 targetScale)
    {
        target.localScale = oldScale;
        yield return target.DOScale(targetScale, duration).WaitForCompletion();
    }
}

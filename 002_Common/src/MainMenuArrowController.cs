/*
 * Holds up and down arrow objects, scroll thresholds and a routine handle for a scrolling menu.
 * RequireComponent makes Unity add a ScrollRect to the same object.
 */
using UnityEngine;
using Engine.Utility;
using UnityEngine.UI;

[RequireComponent(typeof(ScrollRect))]
public class MainMenuArrowController : MonoBehaviour
{
    public GameObject ArrowUp;
    public GameObject ArrowDown;

    private ScrollRect _scrollRect;

    private float _showArrowUpPercentage;
    private float _showArrowDownPercentage;
    private float _lastScrollVerticalPosition = 0.0f;

    private IAdvancedRoutine _scrollUpdateCoroutine;

    private void Awake()
    {
    }

    private void Start()
    {
    }

    private void OnDestroy()
    {
    }

}

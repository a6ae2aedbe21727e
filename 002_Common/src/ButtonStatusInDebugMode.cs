/*
 * Two data-only components that hold Debug Mode flags. One sits beside a Button and stores whether
 * to enable it and whether to let it be clicked. The other stores whether a GameObject stays
 * active.
 */
using UnityEngine;
using UnityEngine.UI;
using HeavyDutyInspector;

/// <summary>
/// 在DebugMode下調整Button的啟用狀態
/// </summary>
[RequireComponent(typeof(Button))]
public class ButtonStatusInDebugMode : MonoBehaviour
{
    [Comment("在DebugMode下是否啟用Button組件", CommentType.Info)]
    public bool IsEnable = false;

    [Comment("在DebugMode下是否讓Button互動", CommentType.Info)]
    public bool IsInteractable = false;
}

/// <summary>
/// 在DebugMode下調整GameObject的啟用狀態
/// </summary>
public class GameObjectStatusInDebugMode : MonoBehaviour
{
    [Comment("在DebugMode下是否啟用GameObject", CommentType.Info)]
    public bool IsActive = false;
}

/*
 * Abstract MonoBehaviour with no members; being abstract, it cannot be attached directly.
 */
using UnityEngine;
using Common.Settings.Tables;

public abstract class DebugControllerBase : MonoBehaviour
{
}

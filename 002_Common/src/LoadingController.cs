/*
 * Attaches to a scene but does nothing in Start or OnDestroy.
 */
using UnityEngine;

public class LoadingController : MonoBehaviour
{
    private void Start()
    {
    }

    private void OnDestroy()
    {
    }
}

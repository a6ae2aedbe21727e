/*
 * An empty MonoBehaviour with only a parameterless constructor.
 */
using Holoville.HOTween;
using UnityEngine;

#pragma warning disable 4014

public class SelectSplineTweenDemo : MonoBehaviour
{
    public SelectSplineTweenDemo()
    {
    }
}

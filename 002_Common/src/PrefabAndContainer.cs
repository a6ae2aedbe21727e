/*
 * Replaces a container's children with one fresh, active instance of a prefab. Open returns the
 * instance at once. YieldOpen also returns a yield instruction from a coroutine that keeps
 * IsOpening true until that instance is deactivated or destroyed.
 */
using UnityEngine;
using System.Collections;
using HeavyDutyInspector;
using System;

[Serializable]
public class PrefabAndContainer 
{
    [Comment("來源Prefab", CommentType.Info)]
    public GameObject Prefab = null;

    [Comment("要裝載Prefab的容器", CommentType.Info)]
    public GameObject Container = null;

    public bool IsOpening { get; private set; }

    public GameObject Open()
    {
        // 清除所有子物件
        Container.ExRemoveAllChildren();
        // 實體化子物件
        var child = Container.ExAddChild(Prefab);
        // Instantiating copies the prefab's saved active state, so the child is activated
        // explicitly in case the asset was stored inactive.
        child.SetActive(true);
        return child;
    }

    public YieldInstruction YieldOpen()
    {
        // This is set before the child exists, so any poll of IsOpening after this call sees true
        // until CheckClose ends.
        IsOpening = true;

        // 清除所有子物件
        Container.ExRemoveAllChildren();
        // 實體化子物件
        var child = Container.ExAddChild(Prefab);
        child.SetActive(true);
        return CoroutineEx.StartCoroutine(CheckClose(child));
    }

    private IEnumerator CheckClose(GameObject go)
    {
        // Polls once per frame until the child is deactivated or destroyed.
        while(go != null && go.activeSelf)
        {
            yield return null;
        }

        // This is reached only once the polled child is null or inactive.
        IsOpening = false;
    }
}

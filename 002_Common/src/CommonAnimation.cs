/*
 * Extension coroutines that spawn an effect prefab as a child of a GameObject. Because they are
 * iterators, their bodies run only when something drives them, for example StartCoroutine, so
 * calling them without iterating spawns nothing.
 */
using System.Collections;
using UnityEngine;

public static class CommonAnimation
{
    public static IEnumerator ShowEffectSuccess( this GameObject parent, float destoryTime = 0 )
    {
        GameObject prefab = Resources.Load( "Prefab/Effect/EffectSuccess", typeof( GameObject ) ) as GameObject;
        GameObject effect = GameObjectExtension.ExAddChild( parent, prefab, null );

        // With the default of 0 the effect is left in place; otherwise it is destroyed after the
        // delay unless it was already destroyed.
        if ( destoryTime > 0 )
        {
            yield return new WaitForSeconds( destoryTime );
            if ( effect != null )
                Object.Destroy( effect );
        }
    }
    public static IEnumerator ShowEffectFail( this GameObject parent, float destoryTime = 0 )
    {
        GameObject prefab = Resources.Load( "Prefab/Effect/EffectFail", typeof( GameObject ) ) as GameObject;
        GameObject effect = GameObjectExtension.ExAddChild( parent, prefab, null );

        if ( destoryTime > 0 )
        {
            yield return new WaitForSeconds( destoryTime );
            if ( effect != null )
                Object.Destroy( effect );
        }
    }
    public static IEnumerator ShowEffectFailSurrender( this GameObject parent )
    {
        GameObject prefab = Resources.Load( "Prefab/Effect/EffectFailSurrender", typeof( GameObject ) ) as GameObject;
        GameObject effect = GameObjectExtension.ExAddChild( parent, prefab, null );
        // This effect is never destroyed here, and the coroutine ends right after spawning it.
        yield break;
    }
}

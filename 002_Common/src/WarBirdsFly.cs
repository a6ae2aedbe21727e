/*
 * Keeps one randomly chosen bird effect flying under a parent object. init stores the parent and
 * spawns a bird, and each bird's PlayEnd destroys that bird and spawns the next.
 */
using UnityEngine;
using System.Collections;


public class WarBirdsFly : MonoBehaviour {
	
	static GameObject _parent;
	static GameObject _objPrefabBird;

    public static void init(GameObject target)
    {
        _parent = target;
        PlayNextBird();
    }
	public static void PlayNextBird(){

        int randnum = RandomEx.GetInt(1, 5);
        _objPrefabBird = Resources.Load("War/Prefab/Effect/Effect_Bird" + randnum, typeof(GameObject)) as GameObject;
        CoroutineEx.StartCoroutine(showBirds());
	}

    static IEnumerator showBirds()
    {
        // The bird is instantiated one frame after its prefab is loaded.
        yield return 0;
        GameObject obj = _parent.ExAddChild(_objPrefabBird);
    }

    public void PlayEnd()
    {
        Destroy(this.gameObject);
        PlayNextBird();
    }
}

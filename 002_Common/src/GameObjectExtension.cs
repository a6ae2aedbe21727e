/*
 * Instantiates prefabs as children of a GameObject. Some variants order the new child against a
 * sibling or at either end of the order. Others first obtain the prefab by bundle name, version
 * and key. The ExAddChild bundle overload checks Resources and then data storage. Only if both
 * return null does it start a bundle-load coroutine keyed to the parent. ExAddChildRoutine instead
 * always goes through DatasManager.Load and can be waited on.
 */
using UnityEngine;
using Engine.Datas;
using System.Collections;

public static class GameObjectExtension
{
	public static GameObject ExAddChild(this GameObject obj, GameObject childObj, string name = null)
	{
		if (childObj == null)
		{
			DebugEx.LogError("ExAddChild : 找不到要新增的對象");
			return null;
		}

		// The clone is what gets parented; childObj itself is not moved.
		GameObject newObject = GameObject.Instantiate(childObj) as GameObject;
		Transform t = newObject.transform;

		if (t != null)
		{
			// Passing false for worldPositionStays keeps the prefab's local position, rotation and
			// scale under the new parent.
			t.SetParent(obj.transform, false);

            // A null or empty name leaves Unity's instantiated name, which carries a (Clone)
            // suffix.
            if (StringExtension.ExIsNullOrEmpty(name) == false)
				t.name = name;

			return newObject;
		}

		DebugEx.LogError("ExAddChild : Transform is not find");

		return null;
	}

	public static void ExRemoveAllChildren(this GameObject parent)
	{
		if (parent == null)
			return;

		parent.transform.ExRemoveAllChildren();
	}

	public static GameObject ExAddChildAOverThenB(this GameObject obj, GameObject childA, GameObject childB, string name = null)
	{
		// Returns null only when instantiation failed; ordering against childB happens after
		// parenting.
		GameObject newObject = obj.ExAddChild(childA, name);
		if (newObject != null)
		{
			Transform t = newObject.transform;

			if (t != null)
				t.ExSetOrderOverTheObj(childB.transform);
		}

		return newObject;
	}

	public static GameObject ExAddChildAUnderThenB(this GameObject obj, GameObject childA, GameObject childB, string name = null)
	{
		GameObject newObject = obj.ExAddChild(childA, name);
		if (newObject != null)
		{
			Transform t = newObject.transform;

			if (t != null)
				t.ExSetOrderUnderTheObj(childB.transform);
		}

		return newObject;
	}

	public static GameObject ExAddChildHighestOrder(this GameObject obj, GameObject child, string name = null)
	{
		GameObject newObject = obj.ExAddChild(child, name);
		if (newObject != null)
		{
			Transform t = newObject.transform;

			if (t != null)
				t.ExSetHighestOrder();
		}

		return newObject;
	}

	public static GameObject ExAddChildLowestOrder(this GameObject obj, GameObject child, string name = null)
	{
		GameObject newObject = obj.ExAddChild(child, name);
		if (newObject != null)
		{
			Transform t = newObject.transform;

			if (t != null)
				t.ExSetLowestOrder();
		}

		return newObject;
	}

	public static IEnumerator ExAddChildRoutine(this GameObject obj, string bundleName, int bundleVer, string objectKey, string name = null, StorageType storageType = StorageType.WeakSave, bool isAsync = false)
	{
		var req = new BundleDataRequest(bundleName, bundleVer, objectKey);
		yield return CoroutineEx.StartCoroutine(DatasManager.Load(req, storageType, isAsync));

		// A failed load leaves MainData null, and then no child is added.
		if (req.MainData != null)
		{
			ExAddChild(obj, (GameObject)req.MainData, name);
		}
	}

	public static void ExAddChild(this GameObject obj, string bundleName, int bundleVer, string objectKey, string name = null, StorageType storageType = StorageType.WeakSave)
	{
		// Stops the coroutines CoroutineEx holds for obj, the same key the bundle load below
		// starts under, so an earlier pending load cannot add a second child.
		CoroutineEx.StopCoroutine(obj);
		var req = new BundleDataRequest(bundleName, bundleVer, objectKey);

		// A non-null return means that source already added the child, so the later sources are
		// skipped.
		if (SetObjFromRes(obj, req, name) != null)
			return;
		if (SetObjFromDataStorage(obj, req, name) != null)
			return;

		CoroutineEx.StartCoroutine(obj, SetObjFromBundle(obj, req, storageType, name));
	}

	private static object SetObjFromRes(GameObject obj, BaseDataRequest request, string name)
	{
		var result = DatasManager.GetFromResources(request.ResPath, request.Ver);
		if (result != null)
			ExAddChild(obj, (GameObject)result, name);

		return result;
	}

	private static object SetObjFromDataStorage(GameObject obj, BaseDataRequest request, string name)
	{
		var result = DatasManager.GetFromDataStorage(request.ResPath, request.Ver);
		if (result != null)
			ExAddChild(obj, (GameObject)result, name);

		return result;
	}

	private static System.Collections.IEnumerator SetObjFromBundle(GameObject obj, BundleDataRequest request, StorageType storageType, string name)
	{
		yield return CoroutineEx.StartCoroutine(DatasManager.LoadBundleData(request, storageType));
		// obj may be destroyed during the load; Unity's overloaded null check then skips the add.
		if (request.MainData != null && obj != null)
			ExAddChild(obj, (GameObject)request.MainData, name);
	}
}

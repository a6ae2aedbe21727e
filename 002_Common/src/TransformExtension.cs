using UnityEngine;

public static class TransformExtension
{
	/// <summary>
	/// 調整在父層底下的順序 index不能為負值
	/// </summary>
	/// <param name="trans">Trans.</param>
	/// <param name="index">Index.</param>
	public static void ExSetOrder(this Transform trans, int index)
	{
		// Negative indices are clamped to the first position.
		if (index < 0)
			index = 0;

		trans.SetSiblingIndex(index);
	}

	/// <summary>
	/// 設定要越過某個子元件,包含新建立或本身就存在同個節點之下.越過後-1(不等於0)
	/// </summary>
	/// <returns>
	/// 			The obj.
	/// 			</returns>
	/// <param name='trans'>
	/// 			Trans.
	/// 			</param>
	/// <param name='obj'>
	/// 			Object.
	/// 			</param>
	/// <param name="isNewTrans">是否為新的,是的話直接放在那個子元件底下,不是的話自己的Order會被佔據</param>
	public static int ExSetOrderOverTheObj(this Transform trans, Transform obj, bool isNewTrans = false)
	{
		if (obj == null)
		{
			DebugEx.LogError("ExSetOrderOverTheObj : obj is Null");
			return 0;
		}
		
		// Both index branches assume trans and obj share a parent.
		int objIndex = obj.GetSiblingIndex();

		int index;
		if (isNewTrans)//是新的就放到自己下面
		{
			// A newly created transform never held a slot before obj, so it goes right after it.
			index = objIndex + 1;
		}
		else
		{
			var thisIndex = trans.GetSiblingIndex();
			if (thisIndex < objIndex)
			{
				// When trans moves down from before obj, obj shifts up one slot, so objIndex ends
				// just after obj. Example: trans at 1, obj at 4 gives 4, and obj moves to 3.
				index = objIndex;//前面的往後填補自己的位置
			}else
				index = objIndex + 1;//後面的往前填補自己的位置
		}
		
		trans.SetSiblingIndex(index);
		return index;
	}

	/// <summary>
	/// 設定要越過某個子元件, 包含新建立或本身就存在同個節點之下.越過後+1(不等於+2)
	/// </summary>
	/// <returns>
	/// The under the obj.
	/// </returns>
	/// <param name='trans'>
	/// Trans.
	/// </param>
	/// <param name='obj'>
	/// Object.
	/// </param>
	/// <param name="isNewTrans">是否為新的,是的話直接放在那個子元件下,不是的話自己的Order會被佔據</param>
	public static int ExSetOrderUnderTheObj(this Transform trans, Transform obj, bool isNewTrans = false)
	{
		if (obj == null)
		{
			DebugEx.LogError("ExSetOrderUnderTheObj : obj is Null");
			return 0;
		}
		
		int objIndex = obj.GetSiblingIndex();

		int index;
		if (isNewTrans)//是新的就放到自己下面
		{
			// New transform takes obj's slot, pushing obj one down so trans sits directly before
			// it.
			index = objIndex;
		}
		else
		{
			var thisIndex = trans.GetSiblingIndex();
			if (thisIndex < objIndex)
			{					
				// Moving from before obj shifts obj up by one, so objIndex - 1 keeps trans just
				// before it. Example: trans at 1, obj at 4 gives 3.
				index = objIndex - 1;//前面的往後填補自己的位置
			}else
				index = objIndex;//後面的往前填補自己的位置
		}
		
		trans.SetSiblingIndex(index);
		return index;
	}

	/// <summary>
	/// 設定在底下
	/// </summary>
	/// <param name="trans"></param>
	public static void ExSetLowestOrder(this Transform trans)
	{
		// The first sibling is drawn first, so it appears beneath the others in UI.
		trans.SetAsFirstSibling();
	}

	/// <summary>
	/// 設定在最上層.
	/// </summary>
	/// <param name="trans"></param>
	public static void ExSetHighestOrder(this Transform trans)
	{
		trans.SetAsLastSibling();
	}

	/// <summary>
	/// 找到物件中的子物件
	/// </summary>
	/// <returns>The bind game object.</returns>
	/// <param name="trans">Trans.</param>
	/// <param name="childName">Child name.</param>
	public static GameObject ExBindGameObject(this Transform trans, string childName)
	{
		var t = trans.ExBindTransform(childName);
		if (t != null)
			return t.gameObject;
		else
			return null;
	}

	/// <summary>
	/// 找到物件中的子物件的接口
	/// </summary>
	/// <returns>The bind transform.</returns>
	/// <param name="trans">Trans.</param>
	/// <param name="childName">Child name.</param>
	public static Transform ExBindTransform(this Transform trans, string childName)
	{
		if (trans == null)
		{
			DebugEx.LogWarning("ExBind : Transform Not Find!");
			return null;
		}
		// FindChild searches direct children only, or a "/" path.
		var tr = trans.FindChild(childName);
		if (tr == null)
		{
			DebugEx.Log("ExBind : ", childName, " is Not Find!");
			return null;
		}

		return tr;
	}

	/// <summary>
	/// 找到物件中的子物件的某個Component
	/// </summary>
	/// <returns>T.</returns>
	/// <param name="trans">Trans.</param>
	/// <param name="childName">Child name.</param>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
	public static T ExBindComponent<T>(this Transform parent, string childName = "") where T : Component
	{
		if (parent == null)
		{
			DebugEx.LogWarning("ExBind : Transform Not Find!");
			return null;
		}

		Transform ret;

		//如果是空字串則直接回自己
		if (StringExtension.ExIsNullOrEmpty(childName))
			ret = parent;
		else
			ret = parent.FindChild(childName);

		if (ret == null)
		{
			DebugEx.LogWarning("ExBindComponent : ", childName, " is Not Find!");
			return null;
		}

		var tr = ret.GetComponent<T>();
		if (tr == null)
		{
			DebugEx.LogWarning("ExBindComponent : ", typeof(T).ToString(), " is Not Find!");
			return null;
		}

		return tr;
	}

	/// <summary>
	/// 移除所有子物件
	/// </summary>
	public static void ExRemoveAllChildren(this Transform parent)
	{
		if (parent == null || parent.childCount == 0)
			return;


		// The count is read once; Destroy is deferred to the end of the frame, so indices stay
		// valid during the loop and childCount is unchanged until then.
		for(int i = 0, iMax = parent.childCount; i < iMax; i++)
		{
			GameObject.Destroy(parent.GetChild(i).gameObject);
		}
	}
}

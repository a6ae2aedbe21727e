using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 元件：解決Canvas Group下的子物件，不會消失
/// </summary>
[RequireComponent(typeof(CanvasGroup))]
public class CanvasGroupFix : MonoBehaviour
{
	/// <summary>
	/// canvasGroup設定
	/// </summary>
	private CanvasGroup canvasGroup;

	/// <summary>
	/// 取得輸入
	/// </summary>
	public bool interactable = false;

	/// <summary>
	/// 阻擋射線
	/// </summary>
	public bool blocksRaycasts = false;

	/// <summary>
	/// 忽略父元件
	/// </summary>
	public bool ignoreParentGroups = false;

	/// <summary>
	/// The fields are applied again on every enable, so these three values override whatever was
	/// set on the CanvasGroup.
	/// </summary>
	void OnEnable()
	{
		// The component is looked up once. RequireComponent ensures it exists.
		if (canvasGroup == null)
		{
			canvasGroup = gameObject.GetComponent<CanvasGroup>();
		}
		canvasGroup.interactable = interactable;
		canvasGroup.blocksRaycasts = blocksRaycasts;
		canvasGroup.ignoreParentGroups = ignoreParentGroups;
	}
}

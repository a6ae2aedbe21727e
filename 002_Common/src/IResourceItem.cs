using UnityEngine;

/// <summary>
/// An item that a reward or a payment holds: ResourceManager builds it from server or table data
/// and adds it to the player's resources.
/// </summary>
public interface IResourceItem
{
	ResourceItemType ResourceType { get; }

	int Count { get; }

	string ResourceName { get; }

	/// <summary>
	/// 加入到可用資源內
	/// </summary>
	void AddToResource();

	GameObject AddResourceIconObj(GameObject parent);

	GameObject AddResourceSmallCardObj(GameObject parent);

	GameObject AddResourceMediumCardObj(GameObject parent);

	GameObject AddResourceBigCardObj(GameObject parent);

	GameObject AddResourceBoardObj(GameObject parent, ResourceItemBoardStruc data);
}

#region Header
/**
 * 系統連線的事件
 *
 *
 * @file NetSystemEvent.cs
 */
#endregion Header

using UnityEngine;
using Engine.Utility;

namespace Engine.Net
{
	/// <summary>
	/// 
	/// </summary>
	public class NetSystemEvent : NetBaseEvent<Json>
	{

	}
}

#region Header
/**
 * 網路事件
 *
 *
 * @file NetBaseEvent.cs
 */
#endregion Header

using System;
using UnityEngine;

namespace Engine.Net
{
	/// <summary>
	/// 
	/// </summary>
	public class NetBaseEvent< T > 
	{
		/// <summary>
		/// 
		/// </summary>
		public static void AddCallback( Action< T > callback ) {
			// There is one static delegate per closed type T, so each event type keeps its own
			// listener list. Adding the same callback twice makes it run twice per dispatch.
			_callback += callback;
		}

		/// <summary>
		/// 
		/// </summary>
		public static void RemoveCallback( Action< T > callback ) {
			_callback -= callback;
		}

		/// <summary>
		/// 
		/// </summary>
		public static void DispatchEvent( T data ) {
			// The null check covers the case of no listeners. Callbacks run synchronously inside
			// DispatchEvent.
			if( _callback != null ) {
				_callback( data );
			}
		}

        private static Action<T> _callback;
	}
}

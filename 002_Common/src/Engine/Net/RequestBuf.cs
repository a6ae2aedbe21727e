#region Header
/**
 * 請求緩衝區
 *
 *
 * @file RequestBuf.cs
 */
#endregion Header


using System.Collections;
using System.Collections.Generic;

namespace Engine.Net
{
	/// <summary>
	/// 請求緩衝區
	/// </summary>
	public class RequestBuf
	{	
		/// <summary>
		/// Keyed by rid, so a buffer holds at most one request per rid. Dictionary.Add throws on a
		/// duplicate, which is why NetManager checks ContainsKey first.
		/// </summary>
		public IDictionary< int, WaitForRequest > queue;

		public RequestBuf()
		{
			queue = new Dictionary< int, WaitForRequest >();

			// Starts at NONE, and each Add may raise it.
			MaskData = DefaultMask;
		}


		/// <summary>
		/// 遮罩事件
		/// </summary>
		public NetMaskData MaskData{ get; private set; }

		/// <summary>
		/// 預設的遮罩
		/// </summary>
		private NetMaskData DefaultMask { get { return new NetMaskData( NetMaskType.NONE ); } }

		

		public bool ContainsKey( int rid ){
			return queue.ContainsKey( rid );
		}

		/// <summary>
		/// 添增一個請求
		/// </summary>
		public void Add( int rid, WaitForRequest request, NetMaskData maskData ) {

			// Only a strictly higher priority replaces the current mask. A null mask, or an equal
			// priority added later, leaves the earlier one in place.
			queue.Add( rid, request );
			if( maskData != null ) {
				//遮罩優先級比較高才顯示
				if( maskData.MaskPriority > MaskData.MaskPriority ) {
					MaskData = maskData;
				}
			}
		}
	}
}

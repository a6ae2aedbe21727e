/*
 * Bundle load request for one stage that asks for the asset named after its SID. By default it
 * loads asynchronously with weak storage and no target stage above or below.
 */
using System;
using System.Collections;
using Engine.Datas;
using UnityEngine;

namespace Engine.Stage.Control
{
	public class StageRequest : BundleDataRequest
	{
		GameObject _parent;

		public StageRequest(string bundleName, SID sid, int version, GameObject parent = null)
			:base(bundleName, version, new string[] {sid.ToString()})
		{
			Sid = sid;
			Parent = parent;

			IsAsync = true;
			StageStorageType = StorageType.WeakSave;

			OverTargetStage = SID.NONE;
			UnderTargetStage = SID.NONE;
		}

		public SID Sid { get; private set; }

		public bool IsAsync { get; set; }

		public StorageType StageStorageType { get; set; }

		public SID OverTargetStage { get; set; }

		public SID UnderTargetStage { get; set; }

		public GameObject Parent
		{
			get
			{
				// Unity's null check is also true for a destroyed parent. The default root is then
				// looked up by name on every read, and if it is absent this throws.
				if (_parent == null)
				{
					GameObject obj = GameObject.Find(StageControl.DefaultRootName);
					if (obj == null)
					{
						throw new IndexOutOfRangeException("RequestAddStage : Default Canvas is Null");
					}
					return obj;
				}
				return _parent;
			}
			private set
			{
				_parent = value;
			}
		}

		public IEnumerator LoadStage()
		{
			return DatasManager.Load(this, StageStorageType, IsAsync);
		}
	}
}

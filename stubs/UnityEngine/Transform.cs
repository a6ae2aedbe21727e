// Stand-in for UnityEngine's Transform and RectTransform: a hierarchy of children with local positions; nothing is laid out.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform _parent;
		internal readonly List<Transform> _children = new List<Transform>();

		public Transform()
		{
			localScale = Vector3.one;
		}

		public Transform parent
		{
			get { return _parent; }
			set { SetParent(value); }
		}

		public Transform root
		{
			get { return _parent == null ? this : _parent.root; }
		}

		public int childCount
		{
			get { return _children.Count; }
		}

		public Vector3 localPosition { get; set; }

		public Vector3 localScale { get; set; }

		/// <summary>
		/// The scale in the world: the local scales up the hierarchy multiplied together.
		/// </summary>
		public Vector3 lossyScale
		{
			get
			{
				if (_parent == null)
				{
					return localScale;
				}
				Vector3 scale = _parent.lossyScale;
				return new Vector3(scale.x * localScale.x, scale.y * localScale.y, scale.z * localScale.z);
			}
		}

		public Quaternion rotation { get; set; }

		/// <summary>
		/// The position in the world: the local positions up the hierarchy added together.
		/// </summary>
		public Vector3 position
		{
			get { return _parent == null ? localPosition : _parent.position + localPosition; }
			set { localPosition = _parent == null ? value : value - _parent.position; }
		}

		/// <summary>
		/// A local point in the world: moved by the positions up the hierarchy (no rotation or
		/// scale here).
		/// </summary>
		public Vector3 TransformPoint(float x, float y, float z)
		{
			return position + new Vector3(x, y, z);
		}

		public Vector3 InverseTransformPoint(float x, float y, float z)
		{
			return new Vector3(x, y, z) - position;
		}

		public void SetParent(Transform parent)
		{
			SetParent(parent, true);
		}

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			Vector3 world = position;
			if (_parent != null)
			{
				_parent._children.Remove(this);
			}
			_parent = parent;
			if (parent != null)
			{
				parent._children.Add(this);
			}
			if (worldPositionStays)
			{
				position = world;
			}
		}

		public Transform FindChild(string name)
		{
			return Find(name);
		}

		public int GetSiblingIndex()
		{
			return _parent == null ? 0 : _parent._children.IndexOf(this);
		}

		public void SetSiblingIndex(int index)
		{
			if (_parent != null)
			{
				_parent._children.Remove(this);
				_parent._children.Insert(Math.Max(0, Math.Min(index, _parent._children.Count)), this);
			}
		}

		public void SetAsFirstSibling()
		{
			SetSiblingIndex(0);
		}

		public void SetAsLastSibling()
		{
			SetSiblingIndex(int.MaxValue);
		}

		public Transform GetChild(int index)
		{
			return _children[index];
		}

		/// <summary>
		/// Finds a descendant by its path of names, such as "Panel/Button".
		/// </summary>
		public Transform Find(string name)
		{
			Transform found = this;
			foreach (string part in name.Split('/'))
			{
				found = found._children.Find(c => c.gameObject.name == part);
				if (found == null)
				{
					return null;
				}
			}
			return found;
		}

		public IEnumerator GetEnumerator()
		{
			return new List<Transform>(_children).GetEnumerator();
		}

		/// <summary>
		/// Gives a copy this transform's place, scale and rotation.
		/// </summary>
		internal virtual void CopyValuesTo(Transform copy)
		{
			copy.localPosition = localPosition;
			copy.localScale = localScale;
			copy.rotation = rotation;
		}
	}

	public class RectTransform : Transform
	{
		public RectTransform()
		{
			anchorMin = anchorMax = pivot = new Vector2(0.5f, 0.5f);
			sizeDelta = new Vector2(100, 100);
		}

		public Vector2 anchorMin { get; set; }

		public Vector2 anchorMax { get; set; }

		public Vector2 pivot { get; set; }

		public enum Edge
		{
			Left,
			Right,
			Top,
			Bottom,
		}

		public Vector2 sizeDelta { get; set; }

		/// <summary>
		/// Pins the rect to one edge of its parent at the inset, with the size along that axis.
		/// </summary>
		public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
		{
			int axis = edge == Edge.Left || edge == Edge.Right ? 0 : 1;
			bool end = edge == Edge.Right || edge == Edge.Top;
			Vector2 min = anchorMin;
			Vector2 max = anchorMax;
			Vector2 position = anchoredPosition;
			Vector2 delta = sizeDelta;
			if (axis == 0)
			{
				min.x = max.x = end ? 1 : 0;
				position.x = end ? -inset - size * (1 - pivot.x) : inset + size * pivot.x;
				delta.x = size;
			}
			else
			{
				min.y = max.y = end ? 1 : 0;
				position.y = end ? -inset - size * (1 - pivot.y) : inset + size * pivot.y;
				delta.y = size;
			}
			anchorMin = min;
			anchorMax = max;
			anchoredPosition = position;
			sizeDelta = delta;
		}

		public Vector2 anchoredPosition
		{
			get { return localPosition; }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}

		/// <summary>
		/// The rectangle in local space, around the pivot, of sizeDelta's size.
		/// </summary>
		public Rect rect
		{
			get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); }
		}

		/// <summary>
		/// A copy also takes the anchors, pivot and size.
		/// </summary>
		internal override void CopyValuesTo(Transform copy)
		{
			base.CopyValuesTo(copy);
			RectTransform rect = (RectTransform)copy;
			rect.anchorMin = anchorMin;
			rect.anchorMax = anchorMax;
			rect.pivot = pivot;
			rect.sizeDelta = sizeDelta;
		}
	}
}

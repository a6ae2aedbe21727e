// Stand-in for UnityEngine.UI's layout system: a dirty LayoutGroup gets its layout passes (input then placement, horizontal then vertical) at the end of the frame.
using System.Collections.Generic;

namespace UnityEngine
{
	[System.Flags]
	public enum DrivenTransformProperties
	{
		None = 0,
		AnchoredPositionX = 2,
		AnchoredPositionY = 4,
		AnchorMinX = 128,
		AnchorMinY = 256,
		AnchorMaxX = 512,
		AnchorMaxY = 1024,
		SizeDeltaX = 4096,
		SizeDeltaY = 8192,
	}

	/// <summary>
	/// Marks which of a child's values a layout drives; the editor locks them.
	/// </summary>
	public struct DrivenRectTransformTracker
	{
		public void Add(Object driver, RectTransform rectTransform, DrivenTransformProperties drivenProperties)
		{
		}

		public void Clear()
		{
		}
	}

	public class RectOffset
	{
		public int left;
		public int right;
		public int top;
		public int bottom;

		public int horizontal
		{
			get { return left + right; }
		}

		public int vertical
		{
			get { return top + bottom; }
		}
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.EventSystems;

	public class ContentSizeFitter : UIBehaviour
	{
	}

	public abstract class LayoutGroup : UIBehaviour
	{
		private static readonly List<LayoutGroup> _dirty = new List<LayoutGroup>();

		protected DrivenRectTransformTracker m_Tracker;
		private RectOffset _padding = new RectOffset();
		private TextAnchor _childAlignment;

		public RectOffset padding
		{
			get { return _padding; }
			set { SetProperty(ref _padding, value); }
		}

		public TextAnchor childAlignment
		{
			get { return _childAlignment; }
			set { SetProperty(ref _childAlignment, value); }
		}

		public RectTransform rectTransform
		{
			get { return transform as RectTransform; }
		}

		public virtual void CalculateLayoutInputHorizontal()
		{
		}

		public abstract void CalculateLayoutInputVertical();

		public abstract void SetLayoutHorizontal();

		public abstract void SetLayoutVertical();

		protected override void OnEnable()
		{
			SetDirty();
		}

		protected override void OnDisable()
		{
			_dirty.Remove(this);
		}

		/// <summary>
		/// Sizes the group for the content: the RectTransform takes the preferred size.
		/// </summary>
		protected void SetLayoutInputForAxis(float totalMin, float totalPreferred, float totalFlexible, int axis)
		{
			if (rectTransform != null)
			{
				Vector2 size = rectTransform.sizeDelta;
				rectTransform.sizeDelta = axis == 0 ? new Vector2(totalPreferred, size.y) : new Vector2(size.x, totalPreferred);
			}
		}

		/// <summary>
		/// Places a child at pos along the axis, measured from the group's top-left corner, and
		/// gives it the size.
		/// </summary>
		protected void SetChildAlongAxis(RectTransform rect, int axis, float pos, float size)
		{
			rect.anchorMin = rect.anchorMax = new Vector2(0, 1);
			Vector2 sizeDelta = rect.sizeDelta;
			Vector2 position = rect.anchoredPosition;
			if (axis == 0)
			{
				rect.sizeDelta = new Vector2(size, sizeDelta.y);
				rect.anchoredPosition = new Vector2(pos + size * rect.pivot.x, position.y);
			}
			else
			{
				rect.sizeDelta = new Vector2(sizeDelta.x, size);
				rect.anchoredPosition = new Vector2(position.x, -pos - size * (1 - rect.pivot.y));
			}
		}

		protected void SetProperty<T>(ref T currentValue, T newValue)
		{
			if (!EqualityComparer<T>.Default.Equals(currentValue, newValue))
			{
				currentValue = newValue;
				SetDirty();
			}
		}

		protected void SetDirty()
		{
			if (!_dirty.Contains(this))
			{
				_dirty.Add(this);
			}
		}

		/// <summary>
		/// Runs the layout passes of every dirty group that is still on.
		/// </summary>
		internal static void RebuildDirty()
		{
			foreach (LayoutGroup group in _dirty.ToArray())
			{
				_dirty.Remove(group);
				if (group.isActiveAndEnabled)
				{
					group.CalculateLayoutInputHorizontal();
					group.SetLayoutHorizontal();
					group.CalculateLayoutInputVertical();
					group.SetLayoutVertical();
				}
			}
		}
	}
}

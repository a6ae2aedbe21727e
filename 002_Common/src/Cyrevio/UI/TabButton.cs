using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace Cyrevio.UI
{
	/// <summary>
	/// A button that stays checked or unchecked. Setting IsOn raises OnValueChanged with the new
	/// state (the settings switches' handlers take a bool) and, when it is set on, OnChecked with this
	/// button (the tab pages' handlers take the button and read its name).
	/// IsOnWithoutDispatchEvent sets the state and raises neither. A tap flips the state; in a
	/// TabButtonGroup, a tap on the button that is on leaves it on.
	/// </summary>
	public class TabButton : MonoBehaviour, IPointerClickHandler
	{
		[System.Serializable]
		public class TabButtonEvent : UnityEvent<TabButton> { }

		[System.Serializable]
		public class ValueChangedEvent : UnityEvent<bool> { }

		public TabButtonEvent OnChecked = new TabButtonEvent();

		public ValueChangedEvent OnValueChanged = new ValueChangedEvent();

		private bool _isOn;

		public bool IsOn
		{
			get { return _isOn; }
			set
			{
				_isOn = value;
				OnValueChanged.Invoke(value);
				if (value)
				{
					OnChecked.Invoke(this);
				}
			}
		}

		public bool IsOnWithoutDispatchEvent
		{
			set { _isOn = value; }
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			if (!_isOn || GetComponentInParent<TabButtonGroup>() == null)
			{
				IsOn = !_isOn;
			}
		}
	}
}

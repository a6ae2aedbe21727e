using UnityEngine;

namespace Cyrevio.UI
{
	/// <summary>
	/// The tab buttons under this object, of which one is on at a time: checking one turns the
	/// others off, and CheckedButton is the one that is on (null when none is).
	/// </summary>
	public class TabButtonGroup : MonoBehaviour
	{
		public TabButton CheckedButton
		{
			get
			{
				foreach (TabButton button in GetComponentsInChildren<TabButton>(true))
				{
					if (button.IsOn)
					{
						return button;
					}
				}
				return null;
			}
		}

		private void Start()
		{
			foreach (TabButton button in GetComponentsInChildren<TabButton>(true))
			{
				button.OnChecked.AddListener(OnButtonChecked);
			}
		}

		private void OnButtonChecked(TabButton checkedButton)
		{
			foreach (TabButton button in GetComponentsInChildren<TabButton>(true))
			{
				if (button != checkedButton)
				{
					button.IsOnWithoutDispatchEvent = false;
				}
			}
		}
	}
}

// Stand-in for UnityEngine.UI and UnityEngine.EventSystems: components hold their values and raise their events when their members are called.
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour
	{
	}

	public class EventSystem : UIBehaviour
	{
	}

	public class BaseInputModule : UIBehaviour
	{
	}

	public class StandaloneInputModule : BaseInputModule
	{
	}

	public class TouchInputModule : BaseInputModule
	{
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.EventSystems;

	public class Graphic : UIBehaviour
	{
		private Color _color = new Color(1, 1, 1, 1);

		public virtual Color color
		{
			get { return _color; }
			set { _color = value; }
		}

		public RectTransform rectTransform
		{
			get { return transform as RectTransform; }
		}
	}

	public class MaskableGraphic : Graphic
	{
	}

	public class Image : MaskableGraphic
	{
		public enum Type
		{
			Simple = 0,
			Sliced = 1,
			Tiled = 2,
			Filled = 3,
		}

		public Sprite sprite { get; set; }

		public Type type { get; set; }

		/// <summary>
		/// Sizes the image to its sprite's texture.
		/// </summary>
		public void SetNativeSize()
		{
			if (sprite != null && sprite.texture != null && rectTransform != null)
			{
				rectTransform.sizeDelta = new Vector2(sprite.texture.width, sprite.texture.height);
			}
		}
	}

	public class RawImage : MaskableGraphic
	{
		public Texture texture { get; set; }
	}

	public class Text : MaskableGraphic
	{
		public Text()
		{
			fontSize = 14;
			supportRichText = true;
		}

		public virtual string text { get; set; }

		public int fontSize { get; set; }

		public TextAnchor alignment { get; set; }

		public bool supportRichText { get; set; }
	}

	public class Selectable : UIBehaviour
	{
		public Selectable()
		{
			interactable = true;
		}

		public bool interactable { get; set; }

		public Graphic targetGraphic { get; set; }

		public Image image
		{
			get { return targetGraphic as Image; }
			set { targetGraphic = value; }
		}
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent
		{
		}

		private ButtonClickedEvent _onClick = new ButtonClickedEvent();

		public ButtonClickedEvent onClick
		{
			get { return _onClick; }
			set { _onClick = value; }
		}
	}

	public class Toggle : Selectable
	{
		public class ToggleEvent : UnityEvent<bool>
		{
		}

		private bool _isOn = true;

		public Toggle()
		{
			onValueChanged = new ToggleEvent();
		}

		public Graphic graphic { get; set; }

		public ToggleEvent onValueChanged { get; set; }

		public bool isOn
		{
			get { return _isOn; }
			set
			{
				if (_isOn != value)
				{
					_isOn = value;
					onValueChanged.Invoke(value);
				}
			}
		}
	}

	public class Slider : Selectable
	{
		public enum Direction
		{
			LeftToRight = 0,
			RightToLeft = 1,
			BottomToTop = 2,
			TopToBottom = 3,
		}

		public class SliderEvent : UnityEvent<float>
		{
		}

		private float _value;

		public Slider()
		{
			maxValue = 1;
			onValueChanged = new SliderEvent();
		}

		public Direction direction { get; set; }

		public RectTransform fillRect { get; set; }

		public RectTransform handleRect { get; set; }

		public float minValue { get; set; }

		public float maxValue { get; set; }

		public SliderEvent onValueChanged { get; set; }

		/// <summary>
		/// Kept between minValue and maxValue; a change raises onValueChanged.
		/// </summary>
		public float value
		{
			get { return _value; }
			set
			{
				float clamped = Mathf.Clamp(value, minValue, maxValue);
				if (_value != clamped)
				{
					_value = clamped;
					onValueChanged.Invoke(clamped);
				}
			}
		}
	}

	public class Scrollbar : Selectable
	{
		public enum Direction
		{
			LeftToRight = 0,
			RightToLeft = 1,
			BottomToTop = 2,
			TopToBottom = 3,
		}

		public Direction direction { get; set; }

		public RectTransform handleRect { get; set; }

		public float value { get; set; }

		public float size { get; set; }

		public int numberOfSteps { get; set; }
	}

	public class ScrollRect : UIBehaviour
	{
		public enum MovementType
		{
			Unrestricted = 0,
			Elastic = 1,
			Clamped = 2,
		}

		public RectTransform content { get; set; }

		public MovementType movementType { get; set; }

		public float elasticity { get; set; }

		public bool inertia { get; set; }

		public float decelerationRate { get; set; }

		public Scrollbar horizontalScrollbar { get; set; }

		public Scrollbar verticalScrollbar { get; set; }
	}

	public class Mask : UIBehaviour
	{
		public bool showMaskGraphic { get; set; }
	}

	public class InputField : Selectable
	{
		public Text textComponent { get; set; }

		public string text { get; set; }
	}

	public class GraphicRaycaster : MonoBehaviour
	{
	}
}

// Stand-in for UnityEngine.UI and UnityEngine.EventSystems: components hold their values and raise their events when their members are called.
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
	/// <summary>
	/// EventSystem and the input modules are empty, so a pointer event reaches a component only
	/// when its method is called directly; where a member does less than Unity's, its note says so.
	/// </summary>
	public interface IEventSystemHandler
	{
	}

	public interface IPointerClickHandler : IEventSystemHandler
	{
		void OnPointerClick(PointerEventData eventData);
	}

	public interface IPointerDownHandler : IEventSystemHandler
	{
		void OnPointerDown(PointerEventData eventData);
	}

	public interface IBeginDragHandler : IEventSystemHandler
	{
		void OnBeginDrag(PointerEventData eventData);
	}

	public interface IEndDragHandler : IEventSystemHandler
	{
		void OnEndDrag(PointerEventData eventData);
	}

	public class BaseEventData
	{
	}

	/// <summary>
	/// A touch or click: how far it moved since the last event.
	/// </summary>
	public class PointerEventData : BaseEventData
	{
		public Vector2 delta { get; set; }
	}

	public class UIBehaviour : MonoBehaviour
	{
		protected virtual void Awake()
		{
		}

		protected virtual void OnEnable()
		{
		}

		protected virtual void Start()
		{
		}

		protected virtual void OnDisable()
		{
		}

		protected virtual void OnDestroy()
		{
		}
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

		/// <summary>
		/// Null draws with the default material.
		/// </summary>
		public virtual Material material { get; set; }

		public CanvasRenderer canvasRenderer
		{
			get { return GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>(); }
		}

		/// <summary>
		/// Nothing is drawn, so the fade is done at once.
		/// </summary>
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
		{
			canvasRenderer.SetAlpha(alpha);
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

		public Image()
		{
			fillAmount = 1f;
			fillCenter = true;
		}

		public Sprite sprite { get; set; }

		public Type type { get; set; }

		public float fillAmount { get; set; }

		public bool fillCenter { get; set; }

		/// <summary>
		/// Sizes the image to its sprite's texture.
		/// </summary>
		public void SetNativeSize()
		{
			if (sprite != null && sprite.texture != null && rectTransform != null)
			{
				// Uses the whole texture's pixel size; Unity takes the sprite's rect divided by
				// pixelsPerUnit, which differs for atlas sprites.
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
		protected enum SelectionState
		{
			Normal,
			Highlighted,
			Pressed,
			Disabled,
		}

		private bool _interactable = true;

		/// <summary>
		/// A change moves the selectable to its Normal or Disabled state.
		/// </summary>
		public bool interactable
		{
			get { return _interactable; }
			set
			{
				if (_interactable != value)
				{
					_interactable = value;
					DoStateTransition(value ? SelectionState.Normal : SelectionState.Disabled, false);
				}
			}
		}

		protected virtual void DoStateTransition(SelectionState state, bool instant)
		{
		}

		public Graphic targetGraphic { get; set; }

		public Image image
		{
			get { return targetGraphic as Image; }
			set { targetGraphic = value; }
		}

		public virtual void OnPointerDown(PointerEventData eventData)
		{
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

		/// <summary>
		/// A click on an interactable button raises onClick.
		/// </summary>
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			// eventData is ignored here; Unity's Button acts only on the left button, and this
			// Button does not declare IPointerClickHandler.
			if (isActiveAndEnabled && interactable)
			{
				onClick.Invoke();
			}
		}
	}

	public class ToggleGroup : UIBehaviour
	{
		internal readonly System.Collections.Generic.List<Toggle> toggles = new System.Collections.Generic.List<Toggle>();

		/// <summary>
		/// Never read here: Unity's Toggle keeps the last one in a group on when allowSwitchOff is
		/// false, while this stub lets it turn off.
		/// </summary>
		public bool allowSwitchOff { get; set; }

		/// <summary>
		/// One toggle of the group turned on turns the others off.
		/// </summary>
		internal void NotifyToggleOn(Toggle toggle)
		{
			foreach (Toggle other in toggles.ToArray())
			{
				if (other != toggle)
				{
					other.isOn = false;
				}
			}
		}
	}

	public class Toggle : Selectable
	{
		public enum ToggleTransition
		{
			None,
			Fade,
		}

		public ToggleTransition toggleTransition { get; set; }

		public class ToggleEvent : UnityEvent<bool>
		{
		}

		private bool _isOn = true;

		public Toggle()
		{
			onValueChanged = new ToggleEvent();
		}

		private ToggleGroup _group;

		public Graphic graphic { get; set; }

		public ToggleEvent onValueChanged { get; set; }

		public ToggleGroup group
		{
			get { return _group; }
			set
			{
				if (_group != null)
				{
					_group.toggles.Remove(this);
				}
				_group = value;
				if (_group != null)
				{
					_group.toggles.Add(this);
					if (_isOn)
					{
						_group.NotifyToggleOn(this);
					}
				}
			}
		}

		public bool isOn
		{
			get { return _isOn; }
			set
			{
				if (_isOn != value)
				{
					_isOn = value;
					if (graphic != null)
					{
						graphic.CrossFadeAlpha(value ? 1f : 0f, 0.1f, true);
					}
					if (value && _group != null)
					{
						_group.NotifyToggleOn(this);
					}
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

		/// <summary>
		/// Changing minValue or maxValue leaves value as it is here; Unity re-clamps value into the
		/// new range.
		/// </summary>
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

		/// <summary>
		/// A plain store: Unity's Scrollbar clamps value to 0..1, snaps it to numberOfSteps and
		/// raises an onValueChanged this stub lacks.
		/// </summary>
		public float value { get; set; }

		public float size { get; set; }

		public int numberOfSteps { get; set; }
	}

	public class ScrollRect : UIBehaviour
	{
		public class ScrollRectEvent : UnityEvent<Vector2>
		{
		}

		private Vector2 _normalizedPosition;

		public ScrollRect()
		{
			onValueChanged = new ScrollRectEvent();
		}

		public ScrollRectEvent onValueChanged { get; set; }

		/// <summary>
		/// Where the view stands in its content, 0 to 1 on each axis; a change raises
		/// onValueChanged.
		/// </summary>
		public Vector2 normalizedPosition
		{
			get { return _normalizedPosition; }
			set
			{
				if (_normalizedPosition != value)
				{
					_normalizedPosition = value;
					onValueChanged.Invoke(value);
				}
			}
		}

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

		public Vector2 velocity { get; set; }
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

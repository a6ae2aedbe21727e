// Stand-in for UnityEngine's Object, GameObject, Component, Behaviour and MonoBehaviour: objects hold components, AddComponent runs Awake, Instantiate makes a copy that owns its parts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver,
	}

	public enum HideFlags
	{
		None = 0,
		HideAndDontSave = 61,
	}

	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		public HideFlags hideFlags { get; set; }

		/// <summary>
		/// Copies an object: a GameObject with copies of its components and its children. The
		/// copies' fields then point at the copy's own parts, and the copies wake, parents first.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			if (original == null)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject go = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<object, object> copies = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = go.Clone(null, copies);
			foreach (object part in new List<object>(copies.Values))
			{
				if (part is Component)
				{
					PointAtCopies(part, typeof(Component), copies);
				}
			}
			copy.WakeCopy();
			return original is GameObject ? copy : copies[original] as Object;
		}

		/// <summary>
		/// Each field of the target, from its own type up to the given one, that holds a part of
		/// the copied hierarchy takes that part's copy.
		/// </summary>
		private static void PointAtCopies(object target, Type upTo, Dictionary<object, object> copies)
		{
			for (Type type = target.GetType(); type != upTo; type = type.BaseType)
			{
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!field.FieldType.IsValueType)
					{
						field.SetValue(target, CopyValue(field.GetValue(target), copies));
					}
				}
			}
		}

		/// <summary>
		/// A part of the copied hierarchy becomes its copy; a listener on such a part calls the
		/// copy; arrays, lists, events and serializable classes become the copy's own, their
		/// elements copied the same way.
		/// </summary>
		private static object CopyValue(object value, Dictionary<object, object> copies)
		{
			object copy;
			if (value == null || value is Object)
			{
				return value != null && copies.TryGetValue(value, out copy) ? copy : value;
			}
			if (copies.TryGetValue(value, out copy))
			{
				return copy;
			}
			Delegate call = value as Delegate;
			if (call != null)
			{
				return Delegate.Combine(Array.ConvertAll(call.GetInvocationList(), d => d.Target != null && copies.ContainsKey(d.Target) ? Delegate.CreateDelegate(d.GetType(), copies[d.Target], d.Method) : d));
			}
			Type type = value.GetType();
			Array array = value as Array;
			if (array != null && array.Rank == 1)
			{
				Array own = (Array)array.Clone();
				for (int i = 0; i < own.Length; i++)
				{
					own.SetValue(CopyValue(own.GetValue(i), copies), i);
				}
				return own;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList own = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value)
				{
					own.Add(CopyValue(item, copies));
				}
				return own;
			}
			if (value is Events.UnityEventBase || type.IsSerializable && type.IsClass && type.Assembly != typeof(object).Assembly)
			{
				copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value, null);
				copies[value] = copy;
				PointAtCopies(copy, typeof(object), copies);
				return copy;
			}
			return value;
		}

		/// <summary>
		/// The first live component of the type on any object.
		/// </summary>
		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (GameObject go in GameObject.all)
			{
				T found = go.GetComponent<T>();
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Instantiate((Object)original);
		}

		/// <summary>
		/// The object is destroyed at the end of the frame.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (obj != null)
			{
				FrameLoop.DestroyAtEndOfFrame(obj);
			}
		}

		public static void DestroyImmediate(Object obj)
		{
			if (obj != null)
			{
				obj.OnDestroyed();
			}
		}

		/// <summary>
		/// Scenes are never unloaded here, so every object already outlives a level load.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
		}

		internal virtual void OnDestroyed()
		{
			destroyed = true;
		}

		// A destroyed object compares equal to null, as the engine's objects do.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.destroyed;
			bool bNull = ReferenceEquals(b, null) || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object obj)
		{
			return obj != null;
		}

		public override bool Equals(object other)
		{
			return other is Object ? this == (Object)other : other == null && destroyed;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			return name;
		}
	}

	public sealed class GameObject : Object
	{
		private static readonly List<GameObject> _all = new List<GameObject>();

		internal static GameObject[] all
		{
			get { return _all.ToArray(); }
		}
		private readonly List<Component> _components = new List<Component>();

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			activeSelf = true;
			tag = "Untagged";
			transform = new Transform { gameObject = this };
			_components.Add(transform);
			_all.Add(this);
			foreach (Type type in components)
			{
				AddComponent(type);
			}
		}

		public bool activeSelf { get; private set; }

		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public string tag { get; set; }

		public Transform transform { get; private set; }

		public GameObject gameObject
		{
			get { return this; }
		}

		/// <summary>
		/// Turning an object on or off calls OnEnable or OnDisable on the behaviours it and its
		/// children run, where the objects between it and them are on.
		/// </summary>
		public void SetActive(bool value)
		{
			bool wasActive = activeInHierarchy;
			activeSelf = value;
			if (wasActive != activeInHierarchy)
			{
				foreach (MonoBehaviour behaviour in GetComponentsInChildren<MonoBehaviour>(true))
				{
					if (!behaviour.awoken)
					{
						if (behaviour.gameObject.activeInHierarchy)
						{
							behaviour.Wake();
						}
					}
					else if (behaviour.enabled && ActiveUpTo(behaviour.transform))
					{
						behaviour.RunMessage(value ? "OnEnable" : "OnDisable");
					}
				}
			}
		}

		/// <summary>
		/// Whether every object from the part up to this one, this one left out, is itself on: a
		/// behaviour under an object that is off gets no OnEnable or OnDisable.
		/// </summary>
		private bool ActiveUpTo(Transform part)
		{
			for (Transform t = part; t != transform; t = t.parent)
			{
				if (!t.gameObject.activeSelf)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Calls the named method on every behaviour of this object that has one.
		/// </summary>
		public void SendMessage(string methodName, SendMessageOptions options)
		{
			foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>())
			{
				behaviour.RunMessage(methodName);
			}
		}

		/// <summary>
		/// Calls the named method, with the value when it takes one, on every behaviour of this
		/// object and of each of its parents.
		/// </summary>
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				foreach (MonoBehaviour behaviour in t.gameObject.GetComponents<MonoBehaviour>())
				{
					behaviour.RunMessage(methodName, value);
				}
			}
		}

		public Animation animation
		{
			get { return GetComponent<Animation>(); }
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		/// <summary>
		/// A RectTransform takes the place of the plain Transform, keeping its place in the
		/// hierarchy.
		/// </summary>
		public Component AddComponent(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type) && type.IsInstanceOfType(transform))
			{
				return transform;
			}
			foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (GetComponent(require.m_Type0) == null)
				{
					AddComponent(require.m_Type0);
				}
			}
			Component component = (Component)Activator.CreateInstance(type, true);
			component.gameObject = this;
			if (component is Transform)
			{
				Transform old = transform;
				transform = (Transform)component;
				_components[_components.IndexOf(old)] = transform;
				transform.localPosition = old.localPosition;
				transform._parent = old._parent;
				if (old._parent != null)
				{
					old._parent._children[old._parent._children.IndexOf(old)] = transform;
				}
				foreach (Transform child in old._children)
				{
					child._parent = transform;
				}
				transform._children.AddRange(old._children);
				return transform;
			}
			_components.Add(component);
			component.OnAdded();
			return component;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			return _components.Find(c => !c.destroyed && type.IsInstanceOfType(c));
		}

		public T GetComponent<T>()
		{
			object component = GetComponent(typeof(T));
			return component == null ? default(T) : (T)component;
		}

		/// <summary>
		/// Finds an active object by its name, or by a path of names from a root object.
		/// </summary>
		public static GameObject Find(string name)
		{
			string[] path = name.Trim('/').Split(new[] { '/' }, 2);
			GameObject found = _all.Find(g => g.activeInHierarchy && g.name == path[0] && (path.Length == 1 || g.transform.parent == null));
			if (found != null && path.Length > 1)
			{
				Transform child = found.transform.Find(path[1]);
				found = child == null ? null : child.gameObject;
			}
			return found;
		}

		/// <summary>
		/// Copies this object, its components and its children, keeping each original's copy in
		/// the map; nothing wakes yet.
		/// </summary>
		internal GameObject Clone(Transform parent, Dictionary<object, object> copies)
		{
			GameObject copy = new GameObject(name + (parent == null ? "(Clone)" : ""));
			copies[this] = copy;
			copy.tag = tag;
			copy.activeSelf = activeSelf;
			copy.transform.SetParent(parent, false);
			foreach (Component component in _components)
			{
				if (component is Transform)
				{
					copy.AddComponent(component.GetType());
					((Transform)component).CopyValuesTo(copy.transform);
					copies[component] = copy.transform;
					continue;
				}
				Component clone = (Component)component.MemberwiseCloneComponent();
				clone.gameObject = copy;
				copy._components.Add(clone);
				copies[component] = clone;
			}
			foreach (Transform child in transform)
			{
				child.gameObject.Clone(copy.transform, copies);
			}
			return copy;
		}

		/// <summary>
		/// Adds a copy's components as new ones, parents before children.
		/// </summary>
		internal void WakeCopy()
		{
			foreach (Component component in _components.ToArray())
			{
				if (!(component is Transform))
				{
					component.OnAdded();
				}
			}
			foreach (Transform child in transform)
			{
				child.gameObject.WakeCopy();
			}
		}

		public T[] GetComponents<T>()
		{
			return _components.FindAll(c => !c.destroyed && c is T).ConvertAll(c => (T)(object)c).ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			T[] found = GetComponentsInChildren<T>(false);
			return found.Length == 0 ? default(T) : found[0];
		}

		/// <summary>
		/// This object's components and its children's, depth first; inactive children only when
		/// asked for.
		/// </summary>
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> found = new List<T>();
			if (includeInactive || activeInHierarchy)
			{
				found.AddRange(GetComponents<T>());
				foreach (Transform child in transform)
				{
					found.AddRange(child.gameObject.GetComponentsInChildren<T>(includeInactive));
				}
			}
			return found.ToArray();
		}

		public T GetComponentInParent<T>()
		{
			T found = GetComponent<T>();
			return found != null || transform.parent == null ? found : transform.parent.gameObject.GetComponentInParent<T>();
		}

		internal override void OnDestroyed()
		{
			base.OnDestroyed();
			_all.Remove(this);
			transform.SetParent(null, false);
			foreach (Transform child in transform)
			{
				child.gameObject.OnDestroyed();
			}
			_components.ForEach(c => c.OnDestroyed());
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public override string name
		{
			get { return gameObject == null ? base.name : gameObject.name; }
			set { gameObject.name = value; }
		}

		public string tag
		{
			get { return gameObject.tag; }
			set { gameObject.tag = value; }
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return gameObject.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return gameObject.GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return gameObject.GetComponentsInChildren<T>(includeInactive);
		}

		public T GetComponentInParent<T>()
		{
			return gameObject.GetComponentInParent<T>();
		}

		public Animation animation
		{
			get { return gameObject.animation; }
		}

		public Camera camera
		{
			get { return GetComponent<Camera>(); }
		}

		public void SendMessageUpwards(string methodName)
		{
			gameObject.SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			gameObject.SendMessageUpwards(methodName, value, options);
		}

		internal virtual void OnAdded()
		{
		}

		internal object MemberwiseCloneComponent()
		{
			Component clone = (Component)MemberwiseClone();
			clone.destroyed = false;
			MonoBehaviour behaviour = clone as MonoBehaviour;
			if (behaviour != null)
			{
				behaviour.started = behaviour.awoken = false;
			}
			return clone;
		}
	}

	public class Behaviour : Component
	{
		private bool _enabled = true;

		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled != value)
				{
					_enabled = value;
					if (gameObject != null && gameObject.activeInHierarchy && this is MonoBehaviour)
					{
						((MonoBehaviour)this).RunMessage(value ? "OnEnable" : "OnDisable");
					}
				}
			}
		}

		public bool isActiveAndEnabled
		{
			get { return _enabled && gameObject.activeInHierarchy; }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		internal bool awoken;

		/// <summary>
		/// On an inactive object, Awake waits until the object is first turned on.
		/// </summary>
		internal override void OnAdded()
		{
			FrameLoop.Add(this);
			if (gameObject.activeInHierarchy)
			{
				Wake();
			}
		}

		internal void Wake()
		{
			awoken = true;
			RunMessage("Awake");
			if (isActiveAndEnabled)
			{
				RunMessage("OnEnable");
			}
		}

		internal override void OnDestroyed()
		{
			if (isActiveAndEnabled)
			{
				RunMessage("OnDisable");
			}
			RunMessage("OnDestroy");
			base.OnDestroyed();
			StopAllCoroutines();
		}

		/// <summary>
		/// Calls the named message method of this behaviour, public or not, as the engine does;
		/// an exception in it is logged and the loop goes on.
		/// </summary>
		internal void RunMessage(string methodName)
		{
			RunMessage(methodName, null);
		}

		/// <summary>
		/// A method that takes one parameter is given the value.
		/// </summary>
		internal void RunMessage(string methodName, object value)
		{
			for (Type type = GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
			{
				MethodInfo method = Array.Find(type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly), m => m.Name == methodName && m.GetParameters().Length <= 1);
				if (method != null)
				{
					try
					{
						IEnumerator routine = method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value }) as IEnumerator;
						if (routine != null)
						{
							StartCoroutine(routine);
						}
					}
					catch (TargetInvocationException e)
					{
						Debug.LogError(e.InnerException);
					}
					return;
				}
			}
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return FrameLoop.StartCoroutine(this, routine);
		}

		public void StopCoroutine(IEnumerator routine)
		{
			FrameLoop.StopCoroutines(c => c.owner == this && c.routine == routine);
		}

		public void StopCoroutine(Coroutine routine)
		{
			FrameLoop.StopCoroutines(c => c == (object)routine);
		}

		public void StopAllCoroutines()
		{
			FrameLoop.StopCoroutines(c => c.owner == this);
		}
	}
}

// Stand-in for UnityEngine's Object, GameObject, Component, Behaviour and MonoBehaviour: objects hold components, AddComponent runs Awake.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum HideFlags
	{
		None = 0,
		HideAndDontSave = 61,
	}

	public class Object
	{
		internal bool destroyed;

		public string name { get; set; }

		public HideFlags hideFlags { get; set; }

		public static void Destroy(Object obj)
		{
			DestroyImmediate(obj);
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
		private readonly List<Component> _components = new List<Component>();

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			activeSelf = true;
			foreach (Type type in components)
			{
				AddComponent(type);
			}
		}

		public bool activeSelf { get; private set; }

		public GameObject gameObject
		{
			get { return this; }
		}

		public void SetActive(bool value)
		{
			activeSelf = value;
		}

		public Component AddComponent(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type, true);
			component.gameObject = this;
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

		internal override void OnDestroyed()
		{
			base.OnDestroyed();
			_components.ForEach(c => c.OnDestroyed());
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		internal virtual void OnAdded()
		{
		}
	}

	public class Behaviour : Component
	{
		private bool _enabled = true;

		public bool enabled
		{
			get { return _enabled; }
			set { _enabled = value; }
		}

		public bool isActiveAndEnabled
		{
			get { return _enabled && gameObject.activeSelf; }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		internal override void OnAdded()
		{
			FrameLoop.Add(this);
			RunMessage("Awake");
		}

		internal override void OnDestroyed()
		{
			base.OnDestroyed();
			StopAllCoroutines();
		}

		/// <summary>
		/// Calls the named message method of this behaviour, public or not, as the engine does;
		/// an exception in it is logged and the loop goes on.
		/// </summary>
		internal void RunMessage(string methodName)
		{
			for (Type type = GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
			{
				MethodInfo method = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (method != null)
				{
					try
					{
						IEnumerator routine = method.Invoke(this, null) as IEnumerator;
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

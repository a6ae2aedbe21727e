// Stand-in for UnityEngine's Resources, AssetBundle and ScriptableObject: no assets are had, so a loaded sprite, texture or clip is a blank placeholder and anything else is missing unless a test places it (a placed prefab loaded as a component type gives its component of that type).
using System;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject, new()
		{
			return new T();
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}

	public class ResourceRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}

	public class AssetBundleRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}

	public static class Resources
	{
		private static readonly System.Collections.Generic.Dictionary<string, Object> _assets = new System.Collections.Generic.Dictionary<string, Object>();

		/// <summary>
		/// Puts an asset, such as a prefab a test builds, where Load finds it, as a file in a
		/// Resources folder would be.
		/// </summary>
		public static void Place(string path, Object asset)
		{
			_assets[path] = asset;
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object asset;
			if (_assets.TryGetValue(path, out asset) && systemTypeInstance.IsInstanceOfType(asset))
			{
				return asset;
			}
			// A prefab asked for as a component type gives the prefab's component of that type.
			if (asset is GameObject && typeof(Component).IsAssignableFrom(systemTypeInstance))
			{
				return ((GameObject)asset).GetComponent(systemTypeInstance);
			}
			return Placeholder(path, systemTypeInstance);
		}

		public static T Load<T>(string path) where T : Object
		{
			return (T)Load(path, typeof(T));
		}

		public static ResourceRequest LoadAsync(string path, Type type)
		{
			return new ResourceRequest { asset = Load(path, type) };
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation();
		}

		/// <summary>
		/// A blank sprite, texture or clip named after the path; null for any other asset.
		/// </summary>
		internal static Object Placeholder(string name, Type type)
		{
			Object asset = null;
			if (type == typeof(Sprite))
			{
				asset = new Sprite { texture = new Texture2D(4, 4, TextureFormat.RGBA32, false) };
			}
			else if (type == typeof(Texture2D) || type == typeof(Texture))
			{
				asset = new Texture2D(4, 4, TextureFormat.RGBA32, false);
			}
			else if (type == typeof(AudioClip))
			{
				asset = new AudioClip();
			}
			if (asset != null)
			{
				asset.name = name;
			}
			return asset;
		}
	}

	/// <summary>
	/// A downloaded bundle: its assets are not readable here, so it hands out placeholders.
	/// </summary>
	public sealed class AssetBundle : Object
	{
		/// <summary>
		/// A bundle's main asset, such as a settings object, is not readable here.
		/// </summary>
		public Object mainAsset
		{
			get { return null; }
		}

		public Object Load(string name, Type type)
		{
			return Resources.Placeholder(name, type);
		}

		public AssetBundleRequest LoadAsync(string name, Type type)
		{
			return new AssetBundleRequest { asset = Load(name, type) };
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
		}
	}
}

/*
 * Registry that maps each resource type code to the constructors of the classes built from server
 * data and from table data. A subclass calls Initialize, then AddResourceMap once per type, which
 * checks each class up front. Server JSON records carry their type code in element 0; the matching
 * class is built from the whole record and can then be added to the resource store.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Engine.Utility;

namespace Engine.Resource
{
	public class ResourceManager
	{
		protected class ClassCtor
		{
			public ConstructorInfo ForServerClass;
			public ConstructorInfo ForPackageClass;
		}
		protected static Dictionary<ResourceItemType, ClassCtor> _resourceMap;

		protected static void Initialize()
		{
			_resourceMap = new Dictionary<ResourceItemType, ClassCtor>();
		}

		/// <summary>
		/// Either class may be null to leave that source unsupported. A type may be registered
		/// once: a second attempt throws, and a failed check throws before anything is stored.
		/// </summary>
		protected static void AddResourceMap(ResourceItemType itemType, Type classForServer, Type classForPackage)
		{
			if (_resourceMap.ContainsKey(itemType))
			{
				throw new InvalidOperationException("已經註冊過[" + itemType.ToString() + "]類型的資源類別");
			}

			ConstructorInfo serverCtor = null;
			if (classForServer != null)
			{
				if (!classForServer.IsClass || classForServer.IsAbstract)
				{
					throw new InvalidOperationException("註冊[" + itemType.ToString() + "]用的Server資源類別必須是class定義的類別");
				}
				if (!typeof(IResourceItem).IsAssignableFrom(classForServer))
				{
					throw new InvalidOperationException("註冊[" + itemType.ToString() + "]用的Server資源類別必須實作[IResourceItem]介面");
				}
				// Looks up a public constructor taking one Json, the only shape the Get methods
				// invoke.
				serverCtor = classForServer.GetConstructor(new Type[] { typeof(Json) });
				if (serverCtor == null)
				{
					throw new InvalidOperationException("註冊[" + itemType.ToString() + "]用的Server資源類別必須有建構式, 且建構式接收一個Json的參數");
				}
			}

			ConstructorInfo packageCtor = null;
			if (classForPackage != null)
			{
				if (!classForPackage.IsClass || classForPackage.IsAbstract)
				{
					throw new InvalidOperationException("註冊[" + itemType.ToString() + "]用的讀表資源類別必須是class定義的類別");
				}
				if (!typeof(IResourceItem).IsAssignableFrom(classForPackage))
				{
					throw new InvalidOperationException("註冊[" + itemType.ToString() + "]用的讀表資源類別必須實作[IResourceItem]介面");
				}
				packageCtor = classForPackage.GetConstructor(new Type[] { typeof(Json) });
				if (packageCtor == null)
				{
					throw new InvalidOperationException("註冊[" + itemType.ToString() + "]用的讀表資源類別必須有建構式, 且建構式接收一個Json的參數");
				}
			}

			_resourceMap.Add(itemType, new ClassCtor { ForServerClass = serverCtor, ForPackageClass = packageCtor });
		}

		public static IResourceItem GetResoureItemFromServer(Json data)
		{
			// For a record [3, ...], the code 3 is cast to ResourceItemType and the whole record,
			// code included, goes to the constructor.
			ResourceItemType itemType = (ResourceItemType)(data[0].IntValue);
			if (!_resourceMap.ContainsKey(itemType) || _resourceMap[itemType].ForServerClass == null)
			{
				throw new InvalidOperationException("沒有對應[" + itemType.ToString() + "]類型的Server資源類別");
			}
		    // Exceptions thrown by the constructor arrive wrapped in TargetInvocationException by
		    // ConstructorInfo.Invoke.
		    return (IResourceItem)_resourceMap[itemType].ForServerClass.Invoke(new object[] { data });
		}

		public static IResourceItem[] GetResoureItemsFromServer(Json data)
		{
			List<IResourceItem> result = new List<IResourceItem>();
			// One unknown type throws for the whole array, so no partial result is returned.
			foreach (Json eachData in data)
			{
				result.Add(GetResoureItemFromServer(eachData));
			}
			return result.ToArray();
		}

		public static IResourceItem AddResourceItemFromServer(Json data)
		{
			IResourceItem item = GetResoureItemFromServer(data);
			item.AddToResource();
			return item;
		}

		public static IResourceItem[] AddResourceItemsFromServer(Json data)
		{
			List<IResourceItem> result = new List<IResourceItem>();
			// Each item is added to the resource as it is built, so if a later record throws, the
			// earlier ones stay added.
			foreach (Json eachData in data)
			{
				IResourceItem item = AddResourceItemFromServer(eachData);
				result.Add(item);
			}
			return result.ToArray();
		}

		public static void AddResourceItems(IResourceItem[] items)
		{
			ArrayExtension.ForEach(items, m => m.AddToResource());
		}
	}
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Engine.Utility
{
	/// <summary>
	/// The game's JSON value: null, a bool, a number, a string, an array or an object. Indexers
	/// give null for a missing key or index, and grow the value when set: an int sets an array's
	/// item once IsArray is set, and else the key of that number.
	/// </summary>
	public class Json : IEnumerable<Json>
	{
		private object _value;
		private List<Json> _array;
		private Dictionary<string, Json> _object;

		public Json()
		{
		}

		/// <summary>
		/// A value as Parse(object) builds it: a string stays a string.
		/// </summary>
		public Json(object value)
		{
			Json json = Parse(value) ?? new Json();
			_value = json._value;
			_array = json._array;
			_object = json._object;
		}

		/// <summary>
		/// Parses JSON text; throws on text that is not JSON.
		/// </summary>
		public static Json Parse(string text)
		{
			JsonTextReader reader = new JsonTextReader(new StringReader(text)) { DateParseHandling = DateParseHandling.None };
			Json json = FromToken(JToken.ReadFrom(reader));
			if (reader.Read())
			{
				throw new JsonReaderException("Additional text after the JSON value.");
			}
			return json;
		}

		/// <summary>
		/// Builds the value of an object: its public fields and readable properties under their
		/// JsonName, less the JsonIgnore ones; lists and arrays become arrays, dictionaries objects.
		/// </summary>
		public static Json Parse(object obj)
		{
			if (obj == null || obj is Json)
			{
				return (Json)obj;
			}
			Json json = new Json();
			if (obj is string || obj is bool)
			{
				json._value = obj;
			}
			else if (obj is Enum)
			{
				json._value = Convert.ToInt64(obj);
			}
			else if (obj is float)
			{
				json._value = double.Parse(((float)obj).ToString("R", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
			}
			else if (obj is double || obj is decimal)
			{
				json._value = Convert.ToDouble(obj);
			}
			else if (obj is IConvertible)
			{
				json._value = Convert.ToInt64(obj);
			}
			else if (obj is IDictionary)
			{
				json._object = new Dictionary<string, Json>();
				foreach (DictionaryEntry entry in (IDictionary)obj)
				{
					json._object[entry.Key.ToString()] = Parse(entry.Value);
				}
			}
			else if (obj is IEnumerable)
			{
				json._array = new List<Json>();
				foreach (object item in (IEnumerable)obj)
				{
					json._array.Add(Parse(item));
				}
			}
			else
			{
				json._object = new Dictionary<string, Json>();
				foreach (MemberInfo member in obj.GetType().GetMembers(BindingFlags.Instance | BindingFlags.Public))
				{
					FieldInfo field = member as FieldInfo;
					PropertyInfo property = member as PropertyInfo;
					if ((field == null && (property == null || property.GetGetMethod() == null || property.GetIndexParameters().Length > 0))
						|| member.IsDefined(typeof(JsonIgnoreAttribute), true))
					{
						continue;
					}
					JsonNameAttribute alias = (JsonNameAttribute)member.GetCustomAttribute(typeof(JsonNameAttribute), true);
					json._object[alias == null ? member.Name : alias.AliasName] = Parse(field != null ? field.GetValue(obj) : property.GetValue(obj, null));
				}
			}
			return json;
		}

		/// <summary>
		/// The JSON text of a value; compact leaves out all white space, else it is indented.
		/// </summary>
		public static string Stringify(Json json, bool compact)
		{
			return json == null ? "null" : json.ToToken().ToString(compact ? Formatting.None : Formatting.Indented);
		}

		public override string ToString()
		{
			return Stringify(this, true);
		}

		public bool IsArray
		{
			get { return _array != null; }
			set
			{
				if (value && _array == null)
				{
					_array = _object == null ? new List<Json>() : new List<Json>(_object.Values);
					_object = null;
					_value = null;
				}
				else if (!value && _array != null)
				{
					_object = new Dictionary<string, Json>();
					for (int i = 0; i < _array.Count; i++)
					{
						_object[i.ToString()] = _array[i];
					}
					_array = null;
				}
			}
		}

		public int Count
		{
			get { return _array != null ? _array.Count : _object != null ? _object.Count : 0; }
		}

		public string[] Keys
		{
			get { return _object == null ? new string[0] : new List<string>(_object.Keys).ToArray(); }
		}

		/// <summary>
		/// An object's values, or an array's items, in order.
		/// </summary>
		public Json[] Values
		{
			get { return new List<Json>((IEnumerable<Json>)this).ToArray(); }
		}

		public bool ContainsKey(string key)
		{
			return _object != null && _object.ContainsKey(key);
		}

		public bool ContainsKey(int key)
		{
			return ContainsKey(key.ToString());
		}

		/// <summary>
		/// Takes a key out of an object; an int takes that item out of an array.
		/// </summary>
		public void Remove(string key)
		{
			if (_object != null)
			{
				_object.Remove(key);
			}
		}

		public void Remove(int key)
		{
			if (_array != null)
			{
				if (key >= 0 && key < _array.Count)
				{
					_array.RemoveAt(key);
				}
				return;
			}
			Remove(key.ToString());
		}

		/// <summary>
		/// Adds an item at the end, making the value an array.
		/// </summary>
		public void AddItem(Json item)
		{
			IsArray = true;
			_array.Add(item);
		}

		/// <summary>
		/// Builds a value of the given type: arrays and lists from an array, dictionaries from an
		/// object, a class's public fields and properties from the keys of their JsonName or name,
		/// enums from their numbers and bools as BoolValue reads them.
		/// </summary>
		public T ConvertTo<T>()
		{
			return (T)ConvertTo(typeof(T));
		}

		public Json this[string key]
		{
			get
			{
				Json item;
				return _object != null && _object.TryGetValue(key, out item) ? item : null;
			}
			set
			{
				if (_object == null)
				{
					_object = new Dictionary<string, Json>();
					_array = null;
					_value = null;
				}
				_object[key] = value;
			}
		}

		public Json this[int index]
		{
			get
			{
				if (_object != null)
				{
					return this[index.ToString()];
				}
				return _array != null && index >= 0 && index < _array.Count ? _array[index] : null;
			}
			set
			{
				if (_array == null)
				{
					this[index.ToString()] = value;
					return;
				}
				while (_array.Count <= index)
				{
					_array.Add(null);
				}
				_array[index] = value;
			}
		}

		public int IntValue
		{
			get { return (int)DoubleValue; }
		}

		public long LongValue
		{
			get { return _value is long ? (long)_value : (long)DoubleValue; }
		}

		public float FloatValue
		{
			get { return (float)DoubleValue; }
		}

		/// <summary>
		/// A number, a numeric string, or 1 for true; anything else is 0.
		/// </summary>
		public double DoubleValue
		{
			get
			{
				double number;
				if (_value is bool)
				{
					return (bool)_value ? 1 : 0;
				}
				if (_value is string)
				{
					return double.TryParse((string)_value, NumberStyles.Float, CultureInfo.InvariantCulture, out number) ? number : 0;
				}
				return _value == null ? 0 : Convert.ToDouble(_value);
			}
		}

		/// <summary>
		/// A string as it is; null as null; any other value as its JSON text.
		/// </summary>
		public string StringValue
		{
			get
			{
				if (_value is string || (_value == null && _array == null && _object == null))
				{
					return (string)_value;
				}
				return ToString();
			}
		}

		/// <summary>
		/// False for null, 0, an empty string, "false", "0" and an empty array or object.
		/// </summary>
		public bool BoolValue
		{
			get
			{
				if (_value is bool)
				{
					return (bool)_value;
				}
				if (_value is string)
				{
					string text = (string)_value;
					return text.Length > 0 && text != "false" && text != "0";
				}
				return _value != null ? DoubleValue != 0 : Count > 0;
			}
		}

		public IEnumerator<Json> GetEnumerator()
		{
			IEnumerable<Json> items = _array ?? (IEnumerable<Json>)(_object == null ? null : _object.Values) ?? new Json[0];
			return items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public static implicit operator Json(int value)
		{
			return Parse(value);
		}

		public static implicit operator Json(float value)
		{
			return Parse(value);
		}

		public static implicit operator Json(double value)
		{
			return Parse(value);
		}

		public static implicit operator Json(List<object> value)
		{
			return Parse((object)value);
		}

		public static implicit operator Json(bool value)
		{
			return Parse(value);
		}

		public static implicit operator Json(string value)
		{
			return Parse((object)value);
		}

		public static implicit operator Json(Dictionary<string, object> value)
		{
			return Parse((object)value);
		}

		public static implicit operator Json(object[] value)
		{
			return Parse((object)value);
		}

		public static implicit operator Json(int[] value)
		{
			return Parse((object)value);
		}

		public static implicit operator Json(string[] value)
		{
			return Parse((object)value);
		}

		/// <summary>
		/// Null reads as 0, as a missing key does.
		/// </summary>
		public static implicit operator int(Json json)
		{
			return json == null ? 0 : json.IntValue;
		}

		public static explicit operator float(Json json)
		{
			return json.FloatValue;
		}

		/// <summary>
		/// Null reads as false, so a missing key tests false.
		/// </summary>
		public static implicit operator bool(Json json)
		{
			return json != null && json.BoolValue;
		}

		public static explicit operator string(Json json)
		{
			return json == null ? null : json.StringValue;
		}

		private static object ConvertTo(Json json, Type type)
		{
			if (json == null || (json._value == null && json._array == null && json._object == null && type != typeof(Json)))
			{
				return type.IsValueType ? Activator.CreateInstance(type) : null;
			}
			return json.ConvertTo(type);
		}

		private object ConvertTo(Type type)
		{
			if (type == typeof(Json) || type == typeof(object))
			{
				return this;
			}
			if (type == typeof(string))
			{
				return StringValue;
			}
			if (type == typeof(bool))
			{
				return BoolValue;
			}
			if (type.IsEnum)
			{
				return Enum.ToObject(type, LongValue);
			}
			if (type.IsPrimitive || type == typeof(decimal))
			{
				return Convert.ChangeType(_value is long ? _value : DoubleValue, type, CultureInfo.InvariantCulture);
			}
			if (type.IsArray)
			{
				Array array = Array.CreateInstance(type.GetElementType(), Count);
				int index = 0;
				foreach (Json item in this)
				{
					array.SetValue(ConvertTo(item, type.GetElementType()), index++);
				}
				return array;
			}
			object obj = Activator.CreateInstance(type, true);
			if (obj is IDictionary)
			{
				Type[] types = type.GetGenericArguments();
				foreach (string key in Keys)
				{
					((IDictionary)obj)[Convert.ChangeType(key, types[0], CultureInfo.InvariantCulture)] = ConvertTo(_object[key], types[1]);
				}
			}
			else if (obj is IList)
			{
				foreach (Json item in this)
				{
					((IList)obj).Add(ConvertTo(item, type.GetGenericArguments()[0]));
				}
			}
			else
			{
				foreach (MemberInfo member in type.GetMembers(BindingFlags.Instance | BindingFlags.Public))
				{
					FieldInfo field = member as FieldInfo;
					PropertyInfo property = member as PropertyInfo;
					JsonNameAttribute alias = (JsonNameAttribute)member.GetCustomAttribute(typeof(JsonNameAttribute), true);
					string key = alias == null ? member.Name : alias.AliasName;
					if (!ContainsKey(key))
					{
						continue;
					}
					if (field != null)
					{
						field.SetValue(obj, ConvertTo(_object[key], field.FieldType));
					}
					else if (property != null && property.GetSetMethod() != null && property.GetIndexParameters().Length == 0)
					{
						property.SetValue(obj, ConvertTo(_object[key], property.PropertyType), null);
					}
				}
			}
			return obj;
		}

		private static Json FromToken(JToken token)
		{
			Json json = new Json();
			switch (token.Type)
			{
				case JTokenType.Object:
					json._object = new Dictionary<string, Json>();
					foreach (JProperty property in ((JObject)token).Properties())
					{
						json._object[property.Name] = FromToken(property.Value);
					}
					break;
				case JTokenType.Array:
					json._array = new List<Json>();
					foreach (JToken item in (JArray)token)
					{
						json._array.Add(FromToken(item));
					}
					break;
				case JTokenType.Integer:
					json._value = ((JValue)token).Value is long ? ((JValue)token).Value : token.Value<double>();
					break;
				case JTokenType.Float:
					json._value = token.Value<double>();
					break;
				case JTokenType.Null:
				case JTokenType.Undefined:
					break;
				default:
					json._value = ((JValue)token).Value is bool ? ((JValue)token).Value : token.ToString();
					break;
			}
			return json;
		}

		private JToken ToToken()
		{
			if (_array != null)
			{
				JArray array = new JArray();
				_array.ForEach(item => array.Add(item == null ? JValue.CreateNull() : item.ToToken()));
				return array;
			}
			if (_object != null)
			{
				JObject obj = new JObject();
				foreach (KeyValuePair<string, Json> pair in _object)
				{
					obj[pair.Key] = pair.Value == null ? JValue.CreateNull() : pair.Value.ToToken();
				}
				return obj;
			}
			return new JValue(_value);
		}
	}
}

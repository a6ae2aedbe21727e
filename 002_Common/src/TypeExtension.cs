using System;

public static class TypeExtension
{
	/// <summary>
	/// Types the new instance. Maybe need new T().
	/// </summary>
	/// <returns>The new instance.</returns>
	/// <param name="type">Type.</param>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
	public static T ExNewInstance<T>(this Type type)
	{
		try 
		{             
			// Needs a public parameterless constructor. Any failure, including a missing
			// constructor or a failed cast, yields default(T) instead of throwing.
			return (T)type.GetConstructor(new Type[]{}).Invoke(new object[] {});
		}
		catch 
		{             
			return default(T);
		}
	}

}

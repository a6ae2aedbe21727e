using UnityEngine;
using System.Collections;

public static class IEnumeratorExtension
{
	/// <summary>
	/// Starts the routine on CoroutineEx's shared runner, as CoroutineEx.StartCoroutine does.
	/// </summary>
	public static Coroutine StartCoroutine(this IEnumerator routine)
	{
		return CoroutineEx.StartCoroutine(routine);
	}
}

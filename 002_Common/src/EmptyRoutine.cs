/*
 * An IAdvancedRoutine that is finished from the start: MoveNext returns false at once, and Stop
 * does nothing.
 */
using System.Collections;
using UnityEngine;

public class EmptyRoutine : System.Collections.IEnumerator, IAdvancedRoutine
{
	public EmptyRoutine()
	{
		
	}

	public bool Finished { get { return true; } }

	public bool Pause { get; set; }

	public void Stop()
	{
	}

	public object Current
	{
		get { return null; }
	}

	public bool MoveNext()
	{
		return false;
	}

	public void Reset()
	{
	}
}

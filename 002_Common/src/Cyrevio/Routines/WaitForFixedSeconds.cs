/*
 * An IEnumerator that keeps a coroutine waiting until a span of real time has passed since
 * construction. It uses realtimeSinceStartup, so time scale does not affect the wait.
 */
using System.Collections;
using UnityEngine;

namespace Cyrevio.Routines
{
	public class WaitForFixedSeconds : System.Collections.IEnumerator
	{
		private float _endTime;

		public WaitForFixedSeconds(float time)
		{
			_endTime = Time.realtimeSinceStartup + time;
		}

		public object Current { get { return null; } }

		public bool MoveNext()
		{
			return _endTime > Time.realtimeSinceStartup;
		}

		public void Reset()
		{
			throw new System.NotImplementedException();
		}
	}
}

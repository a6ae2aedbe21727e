using System.Collections;

/// <summary>
/// A routine that can be paused and stopped, and tells when it has finished.
/// </summary>
public interface IAdvancedRoutine : IEnumerator
{
	bool Finished { get; }

	bool Pause { get; set; }

	void Stop();
}

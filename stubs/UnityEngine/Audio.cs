// Stand-in for UnityEngine's AudioClip and AudioSource: a source holds its clip, volume and play state; nothing is heard.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public float length { get; internal set; }
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioSource()
		{
			volume = 1f;
		}

		public AudioClip clip { get; set; }

		public float volume { get; set; }

		public bool loop { get; set; }

		public bool playOnAwake { get; set; }

		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = clip != null;
		}

		public void Pause()
		{
			isPlaying = false;
		}

		public void Stop()
		{
			isPlaying = false;
		}

		/// <summary>
		/// Plays the clip on a new "One shot audio" object at the given volume, as the engine does.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
			GameObject go = new GameObject("One shot audio");
			go.transform.position = position;
			AudioSource source = go.AddComponent<AudioSource>();
			source.clip = clip;
			source.volume = volume;
			source.Play();
		}
	}
}

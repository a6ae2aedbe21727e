/*
 * Checks AudioManager against the stub Unity objects. Music goes to an AudioSource on the object
 * given to Initialize, and a sound goes to an object found by the name ONE_SHOT, each with the
 * volume Initialize or the volume properties set. xUnit builds a new instance for each test, so
 * the constructor clears leftover one-shot objects and initializes on a new main object, and
 * Dispose stops the music and destroys both again.
 */
using System;
using Engine.Audio;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class AudioTests : IDisposable
	{
		private const string ONE_SHOT = "One shot audio";

		private readonly GameObject _main = new GameObject("AudioTestsMain");
		private readonly AudioClip _bgm = Resources.Load<AudioClip>("audio/bgm/campus");
		private readonly AudioClip _se = Resources.Load<AudioClip>("audio/sound/se1");

		public AudioTests()
		{
			ClearOneShots();
			AudioManager.Initialize(_main, 0.3f, 0.8f);
		}

		public void Dispose()
		{
			AudioManager.StopMusic();
			ClearOneShots();
			UnityEngine.Object.DestroyImmediate(_main);
		}

		private static void ClearOneShots()
		{
			// Find gives one match per call, so the loop repeats it until no object by that name
			// is left.
			for (GameObject go = GameObject.Find(ONE_SHOT); go != null; go = GameObject.Find(ONE_SHOT))
			{
				UnityEngine.Object.DestroyImmediate(go);
			}
		}

		private static AudioSource OneShot()
		{
			GameObject go = GameObject.Find(ONE_SHOT);
			return go == null ? null : go.GetComponent<AudioSource>();
		}

		[Fact]
		public void MusicAndSoundPlayByKindWithTheVolumesGiven()
		{
			AudioManager.Play(_bgm, AudioKind.MUSIC);
			AudioManager.Play(_se, AudioKind.SOUND);

			AudioSource music = _main.GetComponent<AudioSource>();
			Assert.Same(_bgm, music.clip);
			Assert.True(music.isPlaying);
			Assert.True(music.loop);
			// Assert.Equal on floats compares exactly, so the volume must reach the source
			// unchanged.
			Assert.Equal(0.3f, music.volume);
			AudioSource sound = OneShot();
			Assert.Same(_se, sound.clip);
			Assert.True(sound.isPlaying);
			Assert.Equal(0.8f, sound.volume);
		}

		[Fact]
		public void AVolumeChangeReachesThePlayingMusicAndTheNextSoundOnly()
		{
			AudioManager.PlayMusic(_bgm);
			AudioManager.PlaySound(_se);
			AudioSource firstSound = OneShot();

			AudioManager.MusicVolume = 0.1f;
			AudioManager.SoundVolume = 0.6f;
			// The first one-shot is cleared so that OneShot() then finds the new sound rather than
			// the old one.
			ClearOneShots();
			AudioManager.PlaySound(_se);

			Assert.Equal(0.1f, _main.GetComponent<AudioSource>().volume);
			Assert.Equal(0.8f, firstSound.volume);
			Assert.Equal(0.6f, OneShot().volume);
		}

		[Fact]
		public void InitializeMovesTheOneMusicSourceToItsNewObject()
		{
			AudioManager.PlayMusic(_bgm);
			GameObject other = new GameObject("AudioTestsOther");

			AudioManager.Initialize(other, 0.5f, 0.8f);
			FrameLoop.Step();

			Assert.Null(_main.GetComponent<AudioSource>());
			AudioSource music = other.GetComponent<AudioSource>();
			Assert.Null(music.clip);
			Assert.False(music.playOnAwake);
			Assert.Equal(0.5f, music.volume);

			AudioManager.PlayMusic(_bgm);

			Assert.Same(_bgm, music.clip);
			Assert.True(music.isPlaying);
			// Playing again must reuse the moved source rather than add a second one.
			Assert.Single(other.GetComponents<AudioSource>());
			UnityEngine.Object.DestroyImmediate(other);
		}

		[Fact]
		public void AMissingClipIsSkippedAndStopMusicStopsTheMusic()
		{
			AudioManager.PlayMusic(_bgm);

			// A null clip of either kind must leave the playing music untouched and create no
			// one-shot object.
			AudioManager.Play((AudioClip)null, AudioKind.MUSIC);
			AudioManager.Play((AudioClip)null, AudioKind.SOUND);

			AudioSource music = _main.GetComponent<AudioSource>();
			Assert.Same(_bgm, music.clip);
			Assert.True(music.isPlaying);
			Assert.Null(OneShot());

			AudioManager.StopMusic();

			Assert.False(music.isPlaying);
		}
	}
}

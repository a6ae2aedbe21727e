/*
 * Plays music and sound clips through one static AudioControl, routing each clip by AudioKind. A
 * clip comes either straight from Resources or, through the Play coroutine, from Resources, then
 * the DatasManager store, then a download of its asset bundle. AudioControl keeps one AudioSource
 * for music, created on the given parent by Initialize or lazily on a new object. Sounds are
 * one-shot clips at the world origin. Volumes live in AudioControl, so they survive recreation of
 * the source.
 */
using System;
using System.Collections;
using Engine.Datas;
using UnityEngine;

namespace Engine.Audio
{
    /// <summary>
    /// 音效:音樂 + 音效 管理
    /// </summary>
    public class AudioManager
    {
        /// <summary>
        /// Shared by every static member; it holds the volumes even before any AudioSource exists.
        /// </summary>
        private static AudioControl _audioControl = new AudioControl();

        public static float MusicVolume
        {
            get
            {
                return _audioControl.MusicVolume;
            }
            set
            {
                _audioControl.MusicVolume = value;
            }
        }

        public static float SoundVolume
        {
            get
            {
                return _audioControl.SoundVolume;
            }
            set
            {
                _audioControl.SoundVolume = value;
            }
        }

        /// <summary>
        /// Creating the source before setting the volumes lets the MusicVolume setter push the
        /// level onto the new source.
        /// </summary>
        public static void Initialize(GameObject parnet, float musicVolume, float soundVolume)
        {
            _audioControl.CreateAudioSource(parnet);
            MusicVolume = musicVolume;
            SoundVolume = soundVolume;
        }
        #region Request Audio(Load)
        /// <summary>
        /// Coroutine: callers must run it for anything to play, and DatasManager.Initialize must
        /// have run first. A local hit skips the download. A failed load logs a warning, and Play
        /// then ignores the null clip.
        /// </summary>
        public static IEnumerator Play(string path, int ver, string audioName, AudioKind type, StorageType storageType = StorageType.StrongSave)
        {            
            // 取得要求資訊
            string resPath = DatasManager.Bundle2Res(path, audioName);

            // 先從Resources.Load, 再從DataStorage讀取
            object data = DatasManager.GetFromResources(resPath, ver);
            if (data == null) data = DatasManager.GetFromDataStorage(resPath, ver);

            // 兩者都沒有則載入
            if (data == null)
            {
                // A single object key makes the request check local copies again and file the
                // loaded clip under resPath, which MainData reads back.
                BundleDataRequest req = new BundleDataRequest(path, ver, new string[] { audioName });
                yield return CoroutineEx.StartCoroutine(DatasManager.Load(req, StorageType.WeakSave,false));
                data = req.MainData;

                if (data == null)
                {
                    DebugEx.LogWarning("讀取不到音源檔 : ", resPath);
                }
            }

            // 播放聲音
            Play((AudioClip)data, type);
        }

        public static void Play(string path, AudioKind type)
        {
            // Version 1 lets GetFromResources actually call Resources.Load; for the cast to
            // succeed, the asset at the path must be an AudioClip or missing.
            path = path.ExRemoveExtension();
            object data = DatasManager.GetFromResources(path, 1);
            Play((AudioClip)data, type);
        }
        #endregion
        #region Play Audio
        public static void PlaySound(AudioClip sound)
        {
            Play(sound, AudioKind.SOUND);
        }

        public static void PlayMusic(AudioClip music)
        {
            Play(music, AudioKind.MUSIC);
        }

        public static void Play(AudioClip audioClip, AudioKind type)
        {
            // A missing clip is ignored without a log, which covers both failed loads and unknown
            // paths.
            if (audioClip == null)
            {
                return;
            }

            switch (type)
            {
                case AudioKind.SOUND:
                    _audioControl.PlaySound(audioClip);
                    break;

                case AudioKind.MUSIC:
                    // Music played through AudioManager loops.
                    _audioControl.PlayMusic(audioClip, true);
                    break;
            }
        }

        public static void StopMusic(bool isFadeOut = true)
        {
            _audioControl.StopMusic(isFadeOut);
        }
        #endregion
    }

    public class AudioControl
    {
        /// <summary>
        /// The single music source; null until CreateAudioSource runs.
        /// </summary>
        private AudioSource _audioSource = null;

        private float _soundVolume = 0.5f;

        public float SoundVolume
        {
            get
            {
                return _soundVolume;
            }
            set
            {
                _soundVolume = value;
            }
        }

        private float _musicVolume = 0.5f;

        public float MusicVolume
        {
            get
            {
                return _musicVolume;
            }
            // Applies at once to any playing music. SoundVolume needs no such push because each
            // sound reads it when it starts.
            set
            {
                _musicVolume = value;
                if (_audioSource != null)
                {
                    _audioSource.volume = _musicVolume;
                }
            }
        }

        public void PlaySound(AudioClip audioClip)
        {
			// PlayClipAtPoint plays on a temporary object at the origin, so sounds can overlap and
			// never touch the music source.
			AudioSource.PlayClipAtPoint(audioClip, Vector3.zero, SoundVolume);
        }

        public void PlayMusic(AudioClip audioClip, bool isLoop = true)
        {
            // Without Initialize, the first music call creates its own "Audio Object" holder.
            if (_audioSource == null)
            {
                CreateAudioSource();
            }

            _audioSource.clip = audioClip;
            _audioSource.loop = isLoop;
            _audioSource.Play();
        }

        public void CreateAudioSource()
        {
            GameObject tmp = new GameObject();
            tmp.name = "Audio Object";

            CreateAudioSource(tmp);
        }

        /// <summary>
        /// 设置掛載AudioSource的物件
        /// </summary>
        /// <param name="parent">掛載AudioSource的物件</param>
        public void CreateAudioSource(GameObject parent)
        {
            // Only the old AudioSource component is destroyed, not its GameObject. The new source
            // takes the current music volume, so replacing it keeps the level.
            if (_audioSource != null)
            {
                UnityEngine.Object.Destroy(_audioSource);
                _audioSource = null;
            }
            _audioSource = parent.AddComponent<AudioSource>();
            _audioSource.playOnAwake = false;
            _audioSource.volume = MusicVolume;
            _audioSource.clip = null;
        }

        /// <summary>
        /// 是否正在播放音樂
        /// </summary>
        public bool IsPlayMusic()
        {
            if (_audioSource == null)
            {
                return false;
            }
            return _audioSource.isPlaying;
        }

        /// <summary>
        /// 啟用音樂
        /// </summary>
        public void StartMusic(bool isFadeIn)
        {
            if (_audioSource == null)
            {
                return;
            }
            _audioSource.Play();
        }

        /// <summary>
        /// 停止音樂
        /// </summary>
        public void StopMusic(bool isFadeOut)
        {
            if (_audioSource == null)
            {
                return;
            }
            _audioSource.Stop();
        }

        /// <summary>
        /// 暫停音樂
        /// </summary>
        public void PauseMusic()
        {
            if (_audioSource == null)
            {
                return;
            }
            _audioSource.Pause();
        }
    }
}

/*
 * Extends AudioManager with sound and music on/off toggles saved to PlayerPrefs, and with playback
 * by sound ID looked up in the settings table. Play(id) resolves a path and an AudioKind from that
 * table and hands them to PlayForPath. PlayForPath passes sounds straight to the base player. For
 * music it checks CurrentMusicPath first, so a request for the track already playing does not
 * restart it. StopGameMusic clears that path, so the next music request for any track plays again.
 */
using Engine.Audio;
using Engine.Datas;
using Engine.Settings;
using Engine.Utility;
using System;
using UnityEngine;

/// <summary>
/// 播放音效與背景音樂的管理<br/>
/// 音效控制:AudioManager.IsOpenSound<br/>
/// 音樂控制:AudioManager.IsOpenBackgroundMusic<br/>
/// </summary>
public class AudioManagerEx : AudioManager
{
    /// <summary>
    /// Last requested music path, without its extension. It is empty after a stop, so any new track
    /// passes the duplicate check.
    /// </summary>
    private static string CurrentMusicPath = string.Empty;

    /// <summary>
    /// 是否關閉背景音樂
    /// </summary>
    public static bool IsOpenMusic
    {
        get
        {
            return MusicVolume > 0 ? true : false;
        }
        set
        {
            // The toggle stores only full volume (1) or muted (0). The getter treats any positive
            // volume as on.
            var value2 = value ? 1f : 0;
            MusicVolume = value2;
            PlayerPrefs.SetFloat(PlayerPrefsName.Musice, value2);
        }
    }

    /// <summary>
    /// 是否關閉音效
    /// </summary>
    public static bool IsOpenSound
    {
        get
        {
            return SoundVolume > 0 ? true : false;
        }
        set
        {
            var value2 = value ? 1f : 0;
            SoundVolume = value2;
            PlayerPrefs.SetFloat(PlayerPrefsName.Sound, value2);
        }
    }

    /// <summary>
    /// 播放
    /// </summary>
    public static void Play(int id)
    {
        // The settings table must be loaded before an ID can be resolved; until then the call is
        // dropped with a warning.
        if (!SettingsManager.IsLoaded)
        {
            DebugEx.LogWarning("SBSettings.IsLoaded = false");
            return;
        }
        var path = Common.Settings.SBSettings.Sound[id].Path;
        if (path.ExIsNullOrEmpty())
            return;
        var type = (AudioKind)Common.Settings.SBSettings.Sound[id].Type;
        PlayForPath(path, type);
    }

    public static void PlayForPath(string path, AudioKind type)
    {
        switch (type)
        {
            case AudioKind.SOUND:
                Play(path, AudioKind.SOUND);
                break;
            case AudioKind.MUSIC:
                // The extension is stripped before comparing, so the same track requested with and
                // without an extension counts as already playing.
                path = path.ExRemoveExtension();
                if (CurrentMusicPath.Equals(path))
                    return;
                /// 如果<c>path</c>格式為「dir1/dir2/name」
                /// 則取出音樂檔名(name)為識別名稱
                CurrentMusicPath = path;
                var array = path.Split('/');
                if (array.Length > 0)
                {
                    // Example: "audio/bgm/campus" yields "campus" as the name passed to the base
                    // Play.
                    var need = array[array.Length - 1];
                    CoroutineEx.StartCoroutine(Play(path, 1, need, AudioKind.MUSIC, StorageType.StrongSave));
                }
                break;
        }
    }

    /// <summary>
    /// 停止背景撥放
    /// </summary>
    public static void StopGameMusic(bool isFadeOut = true)
    {
        CurrentMusicPath = string.Empty;
        StopMusic(isFadeOut);
    }
}

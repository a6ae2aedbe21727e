/*
 * Holds build-wide settings: the platform, frame rate, sleep timeout, storage size and debug flag.
 * It also holds the base address and file paths used to download the version, server-list and
 * login-string settings.
 */
using UnityEngine;

public class Config {
    public static readonly string Version = "1.0.19";

	public static bool DEBUG = false;

    public static readonly GamePlatform Platform = GamePlatform.Google;
    public static readonly int GameFps = 30;
    public static readonly int SleepTimeOut = -1;
    public static readonly int DataStorageSize = 35;

    /// <summary>
    /// Where the settings files below are downloaded from; a start may point it at another host.
    /// </summary>
    public static string SettingsUrl = "https://dl.sbm.example/SBM/settings/";

    /// <summary>
    /// These three paths are rebuilt from SettingsUrl on every read, so they follow any change to
    /// it.
    /// </summary>
    public static string VersionPositionPath { get { return SettingsUrl + "version_position.en"; } }

    public static string ServerListPath { get { return SettingsUrl + "server_list.en"; } }

    public static string LoginStringPath { get { return SettingsUrl + "string_login.en"; } }

    public static string DebugPatchPath { get { return "http://mobile.sbm.example:8080/USB/"; } }

    public static string StorePath { get { return "https://play.google.com/store/apps/details?id=YOUR_APP_PACKAGE_ID"; } }
}

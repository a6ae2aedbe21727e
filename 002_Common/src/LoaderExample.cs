/*
 * Test behaviour for the loader. Start sets the download base address, initializes DatasManager
 * and listens to load events. Its public methods start texture or bundle-texture loads into the
 * RawImage fields, remove stored data, or switch scenes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Engine.Datas;
using Engine.Loader;
using Engine.Utility;

public class LoaderExample : MonoBehaviour
{
    private AssetBundle[] bundle = null;
    public RawImage img_b, img_g, img_h, img_m, img_n, img_s;

    /// <summary>
    /// Because OnLoadEvent is registered here, every loader event after Start is logged as JSON.
    /// </summary>
    void Start()
    {
        // Fixed base URL. LoaderManager appends each request's file name to it when IsLocation is
        // false.
        LoaderManager.Initialize("http://assets.example:8080/USB/");
        DatasManager.Initialize(6);
        LoadEvent.AddCallback(OnLoadEvent);
    }

	#region Setting
    public void LoadGameSetting()
    {
        CoroutineEx.StartCoroutine(OnLoadGameSetting());
    }

    private IEnumerator OnLoadGameSetting()
    {
        yield break;
    }
    #endregion

    #region Texture
    public void LoadTextureVer1()
    {
        CoroutineEx.StartCoroutine(OnLoadTextureVer1());
    }

    private IEnumerator OnLoadTextureVer1()
    {
        yield break;
    }

    public void LoadTextureVer2()
    {
        CoroutineEx.StartCoroutine(OnLoadTextureVer2());
    }

    private IEnumerator OnLoadTextureVer2()
    {
        // ver 2, download and write to storage
        RawImageExtension.ExSetTexture(img_g, "c0m_003.png", 1, StorageType.WeakSave);
        yield break;
    }
    #endregion

    #region Text
    public void LoadText()
    {
        CoroutineEx.StartCoroutine(OnLoadText());
    }

    private IEnumerator OnLoadText()
    {
        yield break;
    }
    #endregion

    public void OnLoadEvent(LoadEvent evt)
    {
        DebugEx.Log(Json.Parse(evt));
    }

    #region AssetBundle
    public void LoadAssetBundle()
    {
        CoroutineEx.StartCoroutine(OnLoadAssetBundle());
    }

    private IEnumerator OnLoadAssetBundle()
    {
        RawImageExtension.ExSetTextureFromBundle(img_n, "c0m_003.png", 1, StorageType.WeakSave);
        yield break;
    }

    /// <summary>
    /// The key is the file name used by the loads above without .png.
    /// </summary>
    public void DestoryTexture()
    {
        DatasManager.RemoveStorage("c0m_003");
    }

    public void DestoryAssetBundle()
    {
        DatasManager.RemoveBundle();
    }
    #endregion

    /// <summary>
    /// Loads the Loader_Test2 scene by name. Loader_Test2's Back loads Loader_Test.
    /// </summary>
    public void ChangeScene()
    {
        Application.LoadLevel("Loader_Test2");
    }
}

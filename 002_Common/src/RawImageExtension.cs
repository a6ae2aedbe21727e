/*
 * Loads a texture into a RawImage by web key or from an asset bundle. Each entry point first
 * clears and hides the image and stops the coroutines CoroutineEx holds for it. It then tries
 * Resources and data storage synchronously. Only if both return null does it start a load
 * coroutine keyed to the image. The image is shown again once a texture is assigned, and the
 * bundle path can fade it in from zero alpha.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Engine.Datas;
using System.Collections;

public static class RawImageExtension
{
	/// <summary>
	/// 設定圖片
	/// </summary>
	public static void ExSetTexture(this RawImage rawImage, string key, int ver, StorageType storageType = StorageType.WeakSave)
	{
		// Clearing first means a pending or failed load leaves the image hidden instead of showing
		// the old texture.
		rawImage.texture = null;
		rawImage.enabled = false;
		CoroutineEx.StopCoroutine(rawImage);

		var req = new TextureDataRequest(key, ver);

		if (SetTextureFromRes(rawImage, req) != null)
			return;
		if (SetTextureFromDataStorage(rawImage, req) != null)
			return;

		CoroutineEx.StartCoroutine(rawImage, SetTextureFromWeb(rawImage, req, storageType));
	}

	public static void ExSetTextureFromBundle(this RawImage rawImage, string path, int ver, StorageType storageType = StorageType.WeakSave, bool isFadeIn = true)
	{
		// The whole path after ExRemoveExtension becomes the bundle name, and its last '/' segment
		// becomes the texture name.
		var removeExPath = path.ExRemoveExtension();
		var splitedName = removeExPath.Split('/');

		if (splitedName.Length > 0)
		{
			var texName = splitedName[splitedName.Length - 1];
			rawImage.ExSetTextureFromBundle(removeExPath, ver, texName, storageType, isFadeIn);
		}
	}

	public static void ExSetTextureFromBundle(this RawImage rawImage, string bundleName, int bundleVer, string texName, StorageType storageType = StorageType.WeakSave, bool isFadeIn = true)
	{
		rawImage.texture = null;
		rawImage.enabled = false;
		CoroutineEx.StopCoroutine(rawImage);

		var req = new BundleDataRequest(bundleName, bundleVer, texName);

		if (SetTextureFromRes(rawImage, req) != null)
			return;
		if (SetTextureFromDataStorage(rawImage, req) != null)
			return;

		CoroutineEx.StartCoroutine(rawImage, SetTextureFromBundle(rawImage, req, storageType, isFadeIn));
	}

	private static object SetTextureFromRes(RawImage rawImage, BaseDataRequest request)
	{
		var result = DatasManager.GetFromResources(request.ResPath, request.Ver);
		if (result != null)
		{
			rawImage.texture = (Texture)result;
			rawImage.enabled = true;
		}

		return result;
	}

	private static object SetTextureFromDataStorage(RawImage rawImage, BaseDataRequest request)
	{
		var result = DatasManager.GetFromDataStorage(request.ResPath, request.Ver);
		if (result != null)
		{
			rawImage.texture = (Texture)result;
			rawImage.enabled = true;
		}

		return result;
	}

	private static IEnumerator SetTextureFromWeb(RawImage rawImage, TextureDataRequest request, StorageType storageType)
	{
		yield return CoroutineEx.StartCoroutine(DatasManager.LoadWebData(request, storageType));

		// rawImage may be destroyed while loading; Unity's null check then skips the assignment.
		if (request.MainData != null && rawImage != null)
		{			
			rawImage.texture = (Texture)request.MainData;
			rawImage.enabled = true;
		}
	}

	private static IEnumerator SetTextureFromBundle(RawImage rawImage, BundleDataRequest request, StorageType storageType, bool isFadeIn)
	{
		yield return CoroutineEx.StartCoroutine(DatasManager.LoadBundleData(request, storageType));

		if (request.MainData != null && rawImage != null)
		{
			if (isFadeIn)
				rawImage.color = new Color(rawImage.color.r, rawImage.color.g, rawImage.color.b, 0);

			rawImage.texture = (Texture)request.MainData;
			rawImage.enabled = true;

			if (isFadeIn)
				yield return rawImage.DOFade(1f, 0.15f).WaitForCompletion();
		}
	}
}

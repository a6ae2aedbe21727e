/*
 * Shows one adjutant's portrait and name image. Reset looks up both texture paths in
 * SBSettings.Adviser by id and loads them in parallel. Each texture is assigned only if its load
 * produced one, so a failed load leaves the previous image in place.
 */
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Engine.Datas;
using Common.Settings;

public class CreateAdjutantObj : MonoBehaviour
{
    [Comment("角色圖", CommentType.Info)]
    public RawImage UIImage;
    [Comment("角色姓名", CommentType.Info)]
    public RawImage UIName;

    public void Reset(int adjutantId)
    {
        CoroutineEx.StartCoroutine(UpdateInfo(adjutantId));
    }

    IEnumerator UpdateInfo(int adjutantId)
    {
        DataResultBuf req = new DataResultBuf();
        string imgKey = SBSettings.Adviser[adjutantId].PicPath;
        string nameKey = SBSettings.Adviser[adjutantId].NamePath;
        var requestImg = new TextureDataRequest(imgKey, 1);
        var requestName = new TextureDataRequest(nameKey, 1);
        // Waits until both loads have finished before touching either image.
        yield return CoroutineEx.StartParallelRoutines(
                            Engine.Datas.DatasManager.Load(requestImg),
                            Engine.Datas.DatasManager.Load(requestName));

        // The cast goes through UnityEngine.Object's bool conversion, so a null result skips the
        // assignment.
        if ((Texture)requestImg.MainData)
        {
            UIImage.texture = (Texture)requestImg.MainData;
        }
        if ((Texture)requestName.MainData)
        {
            UIName.texture = (Texture)requestName.MainData;
        }
    }
}

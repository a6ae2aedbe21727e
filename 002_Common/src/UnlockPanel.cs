/*
 * Shows an unlock notice for each battle chapter that opens at a given player level, then removes
 * itself. ShowStage scans chapter ids from 1 to ChapterCount. For each chapter whose Level equals
 * param[0], it loads the chapter picture from its bundle and runs UnlockInfo. UnlockInfo fills the
 * title, text and image, starts the Rotation animation and holds for two seconds. When no chapter
 * matches, the stage is removed without showing anything.
 */
using Common.Data;
using Common.Settings;
using Engine.Datas;
using Engine.Stage;
using UnityEngine;

using System.Collections;

public class UnlockPanel : BaseStage
{
    [HeavyDutyInspector.Comment("解鎖內容", HeavyDutyInspector.CommentType.Info)]
    public GameObject UnlockContent;
    [HeavyDutyInspector.Comment("UI-解鎖標題(0:功能解鎖,1:戰役解鎖)", HeavyDutyInspector.CommentType.Info)]
    public UnityEngine.UI.Image UITittle;
    public Sprite[] TittleSource;
    [HeavyDutyInspector.Comment("解鎖圖片", HeavyDutyInspector.CommentType.Info)]
    public UnityEngine.UI.RawImage UIImage;
    [HeavyDutyInspector.Comment("解鎖說明", HeavyDutyInspector.CommentType.Info)]
    public UnityEngine.UI.Text UIDescription;

    public override void AwakeStage()
    {
        UnlockContent.SetActive(false);
        this.gameObject.SetActive(false);
    }

    void Awake()
    {
    }

    public override IEnumerator ShowStage(SID fromSid, object[] param)
    {
        // param[0] must be a boxed int, such as the level UpgradePanel.EndStage passes.
        int level = (int)param[0];
        int chapterId = 1;
        while (chapterId <= SBSettings.BattleChapter.ChapterCount)
        {
            if (SBSettings.BattleChapter[chapterId].Level == level)
            {
                string path = SBSettings.BattleChapter[chapterId].Pic;
                string key = SBSettings.BattleChapter[chapterId].PicName;
                BundleDataRequest req = new BundleDataRequest(path, 1, key);
                // The load uses WeakSave storage, and the texture is read back from the request
                // under its ResPath key once the load finishes.
                yield return CoroutineEx.StartCoroutine(DatasManager.Load(req, StorageType.WeakSave));
                yield return CoroutineEx.StartCoroutine(UnlockInfo(UnlockType.BattleChapter, string.Format(SBSettings.String[17522].Msg, chapterId), 
                    (Texture)req[req.ResPath]));
            }
            chapterId++;
        }
        yield return CoroutineEx.StartCoroutine(StageManager.RemoveStage(SID.UnlockPanel));
    }

    public override void EndStage()
    {
    }

    public override IEnumerator HideStage()
    {
        yield break;
    }

    IEnumerator UnlockInfo(UnlockType type, string description, Texture tex)
    {
        this.gameObject.SetActive(true);
        // The UnlockType value indexes TittleSource, so the array needs a sprite at the index of
        // every type passed in.
        UITittle.sprite = TittleSource[(int)(type)];
        UIDescription.text = description;
        if (tex == null)
        {
            UIImage.enabled = false;
        }
        else
        {
            UIImage.texture = tex;
        }

        UnlockContent.SetActive(true);
        // The animation runs on its own coroutine, so the two-second wait below starts at once
        // instead of after it ends.
        StartCoroutine(UnlockContent.animation.ExWaitForAnimation("Rotation"));
        yield return new WaitForSeconds(2);
    }
    
}

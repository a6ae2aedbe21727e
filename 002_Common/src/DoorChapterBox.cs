/*
 * Displays one chapter tile in the chapter list. SetChapter fills the number, title and image from
 * a ChapterStruct, locks the tile unless the chapter is open and not level-limited, and shows one
 * part icon per completed section plus the new and complete badges. Clicking the tile loads the
 * chapter's section data if it is not loaded yet, then sets it as DoorNewData.CurrentChpater and
 * tells DoorController to open section selection.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Common.Settings;

[RequireComponent(typeof(Button))]
public class DoorChapterBox : BasePage {
    [HeavyDutyInspector.Comment("城門控制器", HeavyDutyInspector.CommentType.Info)]
    public DoorController DoorController;

    [HeavyDutyInspector.Comment("章數", HeavyDutyInspector.CommentType.Info)]
    public Text ChapterNumText;
    [HeavyDutyInspector.Comment("標題", HeavyDutyInspector.CommentType.Info)]
    public Text TitleText;
    [HeavyDutyInspector.Comment("圖片", HeavyDutyInspector.CommentType.Info)]
    public RawImage DoorImage;
    [HeavyDutyInspector.Comment("小節icon", HeavyDutyInspector.CommentType.Info)]
    public GameObject[] PartIcons;
    [HeavyDutyInspector.Comment("完成icon", HeavyDutyInspector.CommentType.Info)]
    public GameObject CompleteIcon;
    [HeavyDutyInspector.Comment("新icon", HeavyDutyInspector.CommentType.Info)]
    public GameObject NewIcon;
    [HeavyDutyInspector.Comment("未開啟mask", HeavyDutyInspector.CommentType.Info)]
    public GameObject UnopenMask;
    [HeavyDutyInspector.Comment("未開啟icon", HeavyDutyInspector.CommentType.Info)]
    public GameObject UnopenIcon;
    [HeavyDutyInspector.Comment("未開啟text", HeavyDutyInspector.CommentType.Info)]
    public Text UnopenText;

    public DoorNewData.ChapterStruct ChapterData {
        get { return _chapterData; }
    }

    public void SetChapter(DoorNewData.ChapterStruct chapterData)
    {
        var setting = chapterData.Settings;
        // Number, title and image are refreshed only when a different chapter object is assigned,
        // so setting the same chapter again does not reload the texture.
        if (_chapterData != chapterData)
        {
            ChapterNumText.text = (chapterData.ChapterIndex + 1).ToString();
            TitleText.text = setting.Name;
            DoorImage.ExSetTextureFromBundle(setting.Pic, 1);
        }
        // The tile is locked unless the chapter is open and not level-limited; for example, an
        // open chapter with LevelLimit set is locked and also shows UnopenIcon.
        bool unopen = !(chapterData.IsOpen && !chapterData.LevelLimit);
        UnopenMask.SetActive(unopen);
        GetComponent<Button>().enabled = !unopen;
        UnopenIcon.SetActive(chapterData.LevelLimit);
        UnopenText.text = "Lv.{1} 開啟".ExCombineString(new object[] { setting.Level });

        // All part icons are cleared, then the first DoneSectionCount of them are turned on; for
        // example, 2 done sections light icons 0 and 1.
        int completeCount = chapterData.DoneSectionCount;
        PartIcons.ForEach(i => i.SetActive(false));
        for (int i = 0; i < completeCount; i++)
        {
            PartIcons[i].SetActive(true);
        }
        // "New" shows on an unlocked chapter with no sections done, and "complete" shows when the
        // done count equals MAX_SECTION_COUNT.
        NewIcon.SetActive(!unopen && completeCount == 0);
        CompleteIcon.SetActive(!unopen && completeCount == DoorNewData.MAX_SECTION_COUNT);

        _chapterData = chapterData;
    }

    private DoorNewData.ChapterStruct _chapterData;

    public void OnClick()
    {
        AudioManagerEx.Play(AudioID.MovePic2);
        StartCoroutine(GoChapter());
    }

    IEnumerator GoChapter()
    {
        if (!_chapterData.HasInit)
        {
            yield return _chapterData.RequestSectionData();
        }
        // Checked again after the request, so the section page opens only if the data actually
        // loaded.
        if (_chapterData.HasInit)
        {
            DoorNewData.CurrentChpater = _chapterData;
            DoorController.GoChooseSection();
        }
    }
}

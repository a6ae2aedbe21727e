/*
 * Shows the current chapter's number, name, picture and full-collection flag, plus one menu entry
 * per section slot. Awake creates one DoorChooseSectionMenu under each slot in SectionMenuPoints.
 * OnEnable draws at once if DoorNewData.CurrentChpater has finished initialising; otherwise it
 * starts a coroutine that checks once per frame and draws when initialisation is done. RefreshUI
 * rewrites the header only when the chapter object has changed, but it always refreshes the
 * collection flag and every section entry.
 */
using System.Collections;
using System.Collections.Generic;
using Common.Settings.Tables;
using Engine.Datas;
using UnityEngine;
using UnityEngine.UI;

public class DoorChooseSection : BasePage
{
    [HeavyDutyInspector.Comment("章數", HeavyDutyInspector.CommentType.Info)]
    public Text ChapterNum;
    [HeavyDutyInspector.Comment("章名", HeavyDutyInspector.CommentType.Info)]
    public Text ChapterName;
    [HeavyDutyInspector.Comment("章圖", HeavyDutyInspector.CommentType.Info)]
    public RawImage ChapterImage;
    [HeavyDutyInspector.Comment("全收集旗標", HeavyDutyInspector.CommentType.Info)]
    public GameObject AllCollectionFlag;
    [HeavyDutyInspector.Comment("小節選單資源", HeavyDutyInspector.CommentType.Info)]
    public GameObject SectionMenuSource;
    [HeavyDutyInspector.Comment("小節選單位置", HeavyDutyInspector.CommentType.Info)]
    public GameObject[] SectionMenuPoints;
    [HeavyDutyInspector.Comment("小節選單點點點", HeavyDutyInspector.CommentType.Info)]
    public GameObject[] DotIcons;

    /// <summary>
    /// The chapter drawn last; RefreshUI compares it with != to decide whether the header must be
    /// rewritten.
    /// </summary>
    DoorNewData.ChapterStruct _chapterData;
    DoorChooseSectionMenu[] _sectionMenu;

    void Awake()
    {
        // The array length follows SectionMenuPoints, so index i lines up across _sectionMenu,
        // SectionMenuPoints, DotIcons and data.Sections; RefreshUI needs DotIcons and Sections to
        // hold at least this many entries.
        _sectionMenu = new DoorChooseSectionMenu[SectionMenuPoints.Length];
        for (var i = 0; i < SectionMenuPoints.Length; i++)
        {
            _sectionMenu[i] = SectionMenuPoints[i].ExAddChild(SectionMenuSource).GetComponent<DoorChooseSectionMenu>();
        }
    }

    void OnEnable()
    {
        // With no current chapter nothing is drawn, and the page keeps whatever it showed before.
        if (DoorNewData.CurrentChpater != null)
        {
            if (DoorNewData.CurrentChpater.HasInit)
            {
                RefreshUI();
            }
            else
            {
                StartCoroutine(WaitForInit());
            }
            
        }
    }

    IEnumerator WaitForInit()
    {
        // Captured once, so the loop keeps waiting on this object even if CurrentChpater is
        // replaced meanwhile; RefreshUI then reads whichever chapter is current at that moment.
        var chapterData = DoorNewData.CurrentChpater;
        while (!chapterData.HasInit)
        {
            yield return null;
        }

        RefreshUI();
    }

	void RefreshUI()
	{
	    var data = DoorNewData.CurrentChpater;

		if (data != _chapterData) {
			// ChapterIndex counts from zero, so index 0 is displayed as "1".
			ChapterNum.text = (data.ChapterIndex + 1).ToString ();
			ChapterName.text = data.Settings.Name;
			ChapterImage.ExSetTextureFromBundle(data.Settings.Pic, 1);
		}

	    AllCollectionFlag.SetActive(data.HasCollectAll);
		for (var i = 0; i < _sectionMenu.Length; i++)
		{
			// Slot i gets the section with the same index and the dot icon with the same index.
			_sectionMenu[i].SetSectionData(data.Sections[i], DotIcons[i]);
		}

		// Stored after drawing, so the next refresh of the same chapter skips the header.
		_chapterData = data;
	}
}

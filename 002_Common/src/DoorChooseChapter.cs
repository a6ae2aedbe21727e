/*
 * Handles the chapter selection page. Each activation loads the chapter data if needed, rebuilds
 * the list of chapters to display and scrolls the layout towards the current chapter.
 * RefreshDataSource takes chapters in order up to and including the first level-limited one, skips
 * fully collected chapters when filter mode is on, and sets the layout's child count.
 * SetChapterBox then fills the box at each layout index from that list, and JustShowUndoneChapters
 * switches filter mode and rebuilds the list.
 */
using UnityEngine;
using System;
using Common.Settings;
using System.Collections;
using LinqTools;
using System.Linq;
using System.Collections.Generic;

public class DoorChooseChapter : BasePage
{
    public GameObject ChapterBoxPrefab;
    public InfiniteLayoutGroup LayoutGroup;

    //過關斬將中隱藏已經全破的章節使用，因為是動態所以必須使用不同的method
    private bool _filterMode;
    private List<DoorNewData.ChapterStruct> _chapterDataSource = new List<DoorNewData.ChapterStruct>();

    public override void SetActive(bool value)
    {
        base.SetActive(value);
        if (value)
        {
            CoroutineEx.StartCoroutine(RequestDoorData());
        }
    }

    IEnumerator RequestDoorData()
    {
        if (!DoorNewData.HasInit)
        {
            yield return DoorNewData.RequestChapterData();
        }

        if (DoorNewData.HasInit)
        {
            RefreshDataSource();
            yield return null;
            // A 1-based chapter number: the current chapter if one is set, otherwise the number of
            // open chapters that are not level-limited.
            int currentChapter = 0;
            if (DoorNewData.CurrentChpater != null)
            {
                currentChapter = DoorNewData.CurrentChpater.ChapterIndex + 1;
            }
            else
            {
                currentChapter = DoorNewData.Chapters.Count((c) => { return c.IsOpen && !c.LevelLimit; });
            }
            int showChapterCount = DoorNewData.Chapters.Count((c) => { return !c.LevelLimit; }) + 1;
            var rect = LayoutGroup.transform as RectTransform;
            var pos = rect.anchoredPosition;
            // Shifts the content left by currentChapter - 2 slot widths, plus padding and 41. For
            // example, with padding 10, child width 200, spacing 20 and chapter 4, x = -(10 + 220
            // * 2 + 41) = -491.
            pos.x = -(LayoutGroup.padding.left
                + (LayoutGroup.ChildSize.x + LayoutGroup.Spacing.x) * (currentChapter - 2)
                + 41);
            rect.anchoredPosition = pos;
        }
    }

    private void RefreshDataSource()
    {
        _chapterDataSource.Clear();

        if (DoorNewData.Chapters == null)
        {
            return;
        }
        int count = 0;
        for (int i = 0, imax = DoorNewData.Chapters.Length; i < imax; i++ )
        {
            var chapter = DoorNewData.Chapters[i];
            // Chapters that are fully collected are dropped only when filter mode is on.
            if (!_filterMode || !chapter.HasCollectAll)
            {
                count++;
                _chapterDataSource.Add(chapter);
            }
            // The first level-limited chapter is still added (unless it is filtered out) and ends
            // the list, so later chapters are never shown.
            if (chapter.LevelLimit) break;
        }
        LayoutGroup.ChildCount = count;
    }

    public void SetChapterBox(int index,GameObject go)
    {
        // Boxes are left unfilled until the chapter data has loaded.
        if (!DoorNewData.HasInit)
        {
            return;
        }

        DoorChapterBox box = go.GetComponent<DoorChapterBox>();
        box.SetChapter(_chapterDataSource[index]);
    }

    public void JustShowUndoneChapters(bool value)
    {
        _filterMode = value;
        RefreshDataSource();
    }
}

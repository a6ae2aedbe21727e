/*
 * Holds the static state for all door chapters. The RID62 reply gives overall progress, from which
 * the ChapterStruct array is built, and each chapter loads its sections' details through RID63
 * when first needed. CurrentSection is an observer of the section on screen, and UI components
 * listen to it. Next/previous navigation crosses chapter boundaries, loads the target chapter if
 * needed, and sets CurrentChpater before CurrentSection.Value. On a null target or a failed load
 * it re-dispatches the current value so listeners refresh.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LinqTools;
using System.Linq;
using UnityEngine;
using Common.Data;
using Common.Settings;
using Common.Players.Enums;
using Engine.Message;
using Engine.Net;
using Engine.Resource;
using Engine.Utility;

/// <summary>
/// 命運之門統一介面
/// </summary>
public class DoorNewData
{
    #region constant

    /// <summary>
    /// Every chapter has exactly this many sections, indexed 0 to 4.
    /// </summary>
    public static readonly int MAX_SECTION_COUNT = 5;

    /// <summary>
    /// Step runs from 0 to 15; reaching 15 marks a section completed.
    /// </summary>
    public static readonly int MAX_STEP_COUNT = 15;

    /// <summary>
    /// Each section has this many collectable cards.
    /// </summary>
    public static readonly int MAX_COLLECT_COUNT = 4;

    #endregion

    #region Observer

    /// <summary>
    /// 目前的城門小節資料
    /// </summary>
    private static ValueObserver<SectionStruct> _currentSection = new ValueObserver<SectionStruct>();

    #endregion

    #region property

    /// <summary>
    /// 章資料全部
    /// </summary>
    private static ChapterStruct[] _chapters;
    public static ChapterStruct[] Chapters
    {
        get { return _chapters; }
    }

    /// <summary>
    /// Moves forward one section and wraps to section 0 of the next chapter, so (1,4) becomes
    /// (2,0). It returns null with no current section or past the last chapter, and it does not
    /// check IsOpen.
    /// </summary>
    public static SectionStruct GetNextSection()
    {
        var nowSection = CurrentSection.Value;
        if (nowSection == null)
            return null;

        var chapter_index = nowSection.ChapterIndex;
        var section_index = nowSection.SectionIndex;

        section_index++;

        if (section_index == MAX_SECTION_COUNT)
        {
            chapter_index++;
            section_index = 0;
        }

        if (chapter_index >= Chapters.Length)
            return null;

        return Chapters[chapter_index].Sections[section_index];
    }

    /// <summary>
    /// Mirror of GetNextSection: (2,0) becomes (1,4), and it returns null before chapter 0.
    /// </summary>
    public static SectionStruct GetPrevSection()
    {
        var nowSection = CurrentSection.Value;
        if (nowSection == null)
            return null;

        var chapter_index = nowSection.ChapterIndex;
        var section_index = nowSection.SectionIndex;

        section_index--;

        if (section_index < 0)
        {
            chapter_index--;
            section_index = MAX_SECTION_COUNT - 1;
        }

        if (chapter_index < 0)
            return null;

        return Chapters[chapter_index].Sections[section_index];
    }

    public static void GoNextSection()
    {
        CoroutineEx.StartCoroutine(GoSection(GetNextSection()));
    }

    public static void GoPrevSection()
    {
        CoroutineEx.StartCoroutine(GoSection(GetPrevSection()));
    }

    /// <summary>
    /// A null target only re-dispatches the current value, so listeners such as the button states
    /// recheck themselves. An unloaded chapter is requested and waited on; if it is still not
    /// loaded afterwards, the current value is re-dispatched instead.
    /// </summary>
    private static IEnumerator GoSection(SectionStruct section)
    {
        if (section == null)
        {
            CurrentSection.Dispatch();
        }
        else
        {
            var chapterData = Chapters[section.ChapterIndex];

            // 沒有請求過章資料，所以先請求
            if (!chapterData.HasInit)
                yield return chapterData.RequestSectionData();

            if (chapterData.HasInit)
            {
                // The chapter is set before the section, so listeners reading CurrentChpater see
                // the new chapter.
                CurrentChpater = chapterData;
                CurrentSection.Value = section;
            }
            else
            {
                CurrentSection.Dispatch();                
            }
        }
    }

    /// <summary>
    /// 目前的章資料
    /// </summary>
    private static ChapterStruct _currentChpater;
    public static ChapterStruct CurrentChpater
    {
        get { return _currentChpater; }
        set
        {
            _currentChpater = value;
            // Assigning an unloaded chapter starts its request without waiting for it.
            if (!_currentChpater.HasInit)
                _currentChpater.RequestSectionData();
        }

    }

    public static ValueObserver<SectionStruct> CurrentSection
    {
        get { return _currentSection; }
    }

    /// <summary>
    /// 是否已初始化
    /// </summary>
    public static bool HasInit
    {
        get;
        private set;
    }

    #endregion

    #region RID 62 章資料

    /// <summary>
    /// Returns the Coroutine so callers can yield until the chapter array exists.
    /// </summary>
    public static Coroutine RequestChapterData()
    {
        return CoroutineEx.StartCoroutine(InnerRequestChapterData());
    }

    private static IEnumerator InnerRequestChapterData()
    {
        var req = new RID62Request();

        yield return NetManager.Send(req);

        if (req.Result == null)
        {
            DebugEx.LogError("rid62 is NULL");
            yield break;
        }

        switch (req.Status)
        {
            case 0:
//                       {"p":[3, 3], // 進度
//		        "c":[true, false, false, false, false] // 全收集}
                {
                    InitChapterData(req.Result);
                }
                break;
            default:
                MessageManager.YesMessage("請求城門資料發生錯誤");
                break;
        }
    }

    private static void InitChapterData(Json data)
    {
        // HasInit is set before parsing starts.
        HasInit = true;

        // "p" holds the 1-based chapter reached and the section count in it: [3,3] gives
        // doneChapterIndex 2 and doneSectionCount 3.
        var doneChapterIndex = data["p"][0].IntValue - 1;
        var doneSectionCount = data["p"][1].IntValue;
        var isChaptersCompletes = data["c"];

        var count = SBSettings.BattleChapter.ChapterCount;
        _chapters = new ChapterStruct[count];

        for (var i = 0; i < count; i++)
        {
            var isOpen = i <= doneChapterIndex;

            // With [3,3], chapters 0 and 1 get 5 done and 5 open, chapter 2 gets 2 done and 3
            // open, and later chapters get 0 and are closed.
            var doneSection = i < doneChapterIndex
                ? MAX_SECTION_COUNT
                : i == doneChapterIndex
                    ? doneSectionCount - 1
                    : 0;

            var openSection = i < doneChapterIndex
                ? MAX_SECTION_COUNT
                : i == doneChapterIndex
                    ? doneSectionCount
                    : 0;

            // "c" has one flag per chapter, used as that chapter's initial collect-all state.
            _chapters[i] = new ChapterStruct(i, isOpen, doneSection, openSection, isChaptersCompletes[i]);
        }
    }

    /// <summary>
    /// One chapter's progress. Its five sections are created with their open flags at construction,
    /// and RID63 later fills in each section's step, completion and collected cards.
    /// </summary>
    public class ChapterStruct
    {
        private SectionStruct[] _sections;
        private bool _hasCollectAll;
        private int _doneSectionCount;

        public ChapterStruct(int chapterIndex, bool isOpen, int doneSectionCount, int openSectionCount, bool hasCollectAll)
        {
            ChapterIndex = chapterIndex;
            IsOpen = isOpen;
            _doneSectionCount = doneSectionCount;
            _hasCollectAll = hasCollectAll;

            _sections = new SectionStruct[MAX_SECTION_COUNT];

            for (var i = 0; i < MAX_SECTION_COUNT; i++)
            {
                // A section is open only if its chapter is open and its index is below
                // openSectionCount, so a count of 3 opens sections 0, 1 and 2.
                _sections[i] = new SectionStruct(chapterIndex, i, isOpen && i < openSectionCount);
            }

        }

        public int ChapterIndex
        {
            get;
            private set;
        }

        public Common.Settings.Tables.BattleChapterTable.Row Settings
        {
            // The settings row is looked up by the 1-based chapter number.
            get { return SBSettings.BattleChapter[ChapterIndex + 1]; }
        }

        public SectionStruct[] Sections
        {
            get
            {
                return _sections;
            }
        }

        public bool HasInit
        {
            get;
            private set;
        }
        
        public bool HasCollectAll
        {
            // True from the server flag, or once every section has all four cards collected.
            get { return _hasCollectAll || _sections.TrueForAll(s => s.HasCollectAll); }
        }

        public bool IsOpen
        {
            get;
            set;
        }

        public bool LevelLimit
        {
            // True while the user's level is below the chapter's required Level in settings.
            get { return Datas.UserData.Level < Settings.Level; }
        }

        public int DoneSectionCount
        {
            get
            {
                var doneSectionCount = _sections.Count(s => s.HasCompleted);
                // Returns the larger of the initial count and the number of sections now marked
                // completed, so it grows as sections complete but never drops below the starting
                // value.
                return Mathf.Max(doneSectionCount, _doneSectionCount);
            }
        }

        public Coroutine RequestSectionData()
        {
            return CoroutineEx.StartCoroutine(InnerRequest());
        }

        private IEnumerator InnerRequest()
        {
            var req = new RID63Request(ChapterIndex + 1);

            yield return NetManager.Send(req);

            if (req.Result == null)
            {
                DebugEx.LogError("rid63 is NULL");
                yield break;
            }

            switch (req.Status)
            {
                case 0:
                    {
                        // HasInit is set on success so GoSection can tell after waiting whether
                        // the load worked.
                        HasInit = true;

                        //result = [{}, { "1": [ 0,false,[false,false,false,false] ] }, { "2": [ 0,false,[false,false,false,false] ] }, { "3": [ 0,false,[false,false,false,false] ] }, { "4": [ 0,false,[false,false,false,false] ] }, { "5": [ 0,false,[false,false,false,false] ] }]
                        for (var i = 0; i < MAX_SECTION_COUNT; i++)
                        {
                            //data = { "1": [ [int (进度，1~15)], [boolean (本小节是否全部通关)], [boolean(是否已领取卡片，根据顺序list)；[false,false,false] ] ] }
                            _sections[i].InitData(req.Result[i + 1]);
                        }
                    }
                    break;
                default:
                    MessageManager.YesMessage("請求城門資料發生錯誤");
                    break;
            }
        }
    }

    /// <summary>
    /// One section's progress: step, completion and the four collected-card flags.
    /// </summary>
    public class SectionStruct
    {
        private int _step;
        private bool[] _hasCollect = new bool[MAX_COLLECT_COUNT];

        public SectionStruct(int chapterIndex, int sectionIndex, bool isOpen)
        {
            ChapterIndex = chapterIndex;
            SectionIndex = sectionIndex;
            IsOpen = isOpen;
        }

        public int ChapterIndex
        {
            get;
            private set;
        }

        public int SectionIndex
        {
            get;
            private set;
        }

        public Common.Settings.Tables.BattlePartTable.Row Settings
        {
            get { return SBSettings.BattleChapter[ChapterIndex + 1].GetSectionRow(SectionIndex + 1); }
        }

        public bool HasCompleted
        {
            get;
            private set;
        }

        public bool[] HasCollect
        {
            get { return _hasCollect; }
        }

        public bool HasCollectAll
        {
            get { return _hasCollect.TrueForAll(c => c); }
        }

        public int Step
        {
            get { return _step; }
            set
            {
                _step = Mathf.Clamp(value, 0, MAX_STEP_COUNT);
                // HasCompleted is only ever set true here, so lowering Step does not clear it;
                // only InitData can. Setting 20 clamps to 15 and marks the section completed.
                if(_step == MAX_STEP_COUNT) HasCompleted = true;
            }
        }

        public bool IsOpen
        {
            get;
            set;
        }

        internal void InitData(Json data)
        {
            // Null data leaves the defaults: step 0, not completed and nothing collected.
            if (data == null)
                return;

            Step = data[0].IntValue;
            // This runs after Step is set, so the server's completed flag overrides any value the
            // setter just produced.
            HasCompleted = data[1];

            for (var i = 0; i < MAX_COLLECT_COUNT; i++)
            {
                _hasCollect[i] = data[2][i];
            }
        }

        /// <summary>
        /// Marks the first slot whose settings card matches cardId. A card that matches no slot
        /// changes nothing, and a duplicated id marks only the first slot.
        /// </summary>
        public void SetCollect(int cardId)
        {
            var sectionSettings = Settings;

            for (var i = 0; i < MAX_COLLECT_COUNT; i++)
            {
                if (sectionSettings.GetCard(i + 1) == cardId)
                {
                    _hasCollect[i] = true;
                    break;
                }
            }
        }
    }

    #endregion

    /// <summary>
    /// Clears the init flag and the chapters, and sets the current section to null, which notifies
    /// listeners with null.
    /// </summary>
    public static void CleanData()
    {
        HasInit = false;
        _chapters = null;
        _currentSection.Value = null;
    }
}

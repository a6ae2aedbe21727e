/*
 * Shows completion rewards. Show starts a coroutine that first waits for the full-clear animation
 * on a first completion of a chapter's last section, then opens the reward panel. Both children
 * start hidden in Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using HeavyDutyInspector;
using Common.Players;
using Common.Players.Enums;


public class DoorCompleteAward : MonoBehaviour
{
    [Comment("全通關動畫", CommentType.Info)]
    public DoorCompleteAwardFinish Finish;

    [Comment("通關獎勵面板", CommentType.Info)]
    public DoorCompleteAwardPanel Panel;

    void Awake()
    {
        Finish.SetActive(false);
        Panel.SetActive(false);
    }

    /// <summary>
    /// 顯示完成章節獎勵
    /// </summary>
    /// <param name="sectionData"></param>
    /// <param name="isFirst"></param>
    /// <param name="rewards"></param>
    public void Show(DoorNewData.SectionStruct sectionData, bool isFirst, IResourceItem[] rewards)
    {
        StartCoroutine(InnserShow(sectionData, isFirst, rewards));
    }

    IEnumerator InnserShow(DoorNewData.SectionStruct sectionData, bool isFirst, IResourceItem[] rewards)
    {
        // The last section index is MAX_SECTION_COUNT - 1 = 4, so a first clear of section "x-5"
        // plays Finish before the panel.
        if (isFirst && sectionData.SectionIndex == DoorNewData.MAX_SECTION_COUNT - 1)
        {
            yield return StartCoroutine(Finish.Show());
        }

        Panel.Show(sectionData, isFirst, rewards);
    }
}

/*
 * One section entry in a chapter's section menu. SetSectionData fills the title, the button state,
 * the new, complete and dot flags and the collection count from a SectionStruct, then keeps that
 * struct. OnClick plays a sound, publishes the stored section as DoorNewData.CurrentSection and
 * asks DoorController to go to door choice. SetSectionData must run before any click, because it
 * sets both _sectionData and _doorController.
 */
using System.Linq;
using UnityEngine;
using Common.Settings.Tables;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class DoorChooseSectionMenu : MonoBehaviour
{
    [HeavyDutyInspector.Comment("小節名稱", HeavyDutyInspector.CommentType.Info)]
    public Text TxTitle;
    [HeavyDutyInspector.Comment("四賢者收集數量", HeavyDutyInspector.CommentType.Info)]
    public Text TxCollect;
    [HeavyDutyInspector.Comment("四賢者收集完成", HeavyDutyInspector.CommentType.Info)]
    public Text TxCollectFinished;
    [HeavyDutyInspector.Comment("New旗標", HeavyDutyInspector.CommentType.Info)]
    public GameObject NewIcon;
    [HeavyDutyInspector.Comment("完成旗標", HeavyDutyInspector.CommentType.Info)]
    public GameObject CompleteIcon;
    [HeavyDutyInspector.Comment("點點點旗標", HeavyDutyInspector.CommentType.Info)]
    public GameObject DotIcon;

    DoorController _doorController;
    DoorNewData.SectionStruct _sectionData;
    public void SetSectionData(DoorNewData.SectionStruct sectionData, GameObject dotIcon)
    {
		// The controller is looked up again on every call rather than being cached once.
		_doorController = (DoorController)Engine.Stage.StageManager.GetStage(SID.DoorController);
        _sectionData = sectionData;

        var data = sectionData.Settings;
        TxTitle.text = "{1}.{2}".ExCombineString(sectionData.SectionIndex + 1, data.Name);
        var isOpen = sectionData.IsOpen;
        GetComponent<Button>().interactable = isOpen;
        // "New" appears only for an open section that is neither completed nor started; for
        // example, open and uncompleted with Step 2 keeps it hidden.
        NewIcon.SetActive(isOpen && !sectionData.HasCompleted && sectionData.Step == 0);
        CompleteIcon.SetActive(isOpen && sectionData.HasCompleted);
        // The dot icon is handed in by the parent page and can be null, hence the check before
        // use.
        DotIcon = dotIcon;
        if (DotIcon)
        {
            DotIcon.SetActive(isOpen);
        }


        // Counts the true entries in HasCollect; for example {true, false, true, true} gives 3,
        // and that count chooses between the progress text and the finished text.
        var collectCount = sectionData.HasCollect.Count(c => c);
        TxCollect.text = "四賢者 {1}/4".ExCombineString(sectionData.HasCollect.Count(c => c));
        TxCollect.gameObject.SetActive(collectCount < DoorNewData.MAX_COLLECT_COUNT);
        TxCollectFinished.gameObject.SetActive(collectCount == DoorNewData.MAX_COLLECT_COUNT);
    }

    public void OnClick()
    {
        AudioManagerEx.Play(AudioID.MovePic2);
        // Set before the controller call, so the chosen section is already in place when
        // GoChooseDoor runs.
        DoorNewData.CurrentSection.Value = _sectionData;
		_doorController.GoChooseDoor();
    }
}

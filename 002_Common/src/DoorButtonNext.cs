/*
 * Enables the "next section" button only when a following section exists, its chapter is not
 * level-locked and the section is open. The check reruns on every current-section change and on
 * every user level change. A click moves to the next section.
 */
using UnityEngine;
using UnityEngine.UI;
using Common.Data;

[RequireComponent(typeof(Button))]
public class DoorButtonNext : MonoBehaviour
{
    void OnEnable()
    {
        // 當小節資料進入呼叫
        DoorNewData.CurrentSection.AddListener(this, sectionData=>
        {
            CheckButtonIsEnable();
        });

        // A level-up can lift a chapter's LevelLimit without any section change, so the level
        // event also triggers the check.
        Datas.UserData.UserEvent.AddCallback(UpdateUserData.Event.UpdateUserDataType.LEVEL, OnLevelUpgrade);
    }

    private void OnLevelUpgrade(object[] obj)
    {
        CheckButtonIsEnable();
    }

    private void CheckButtonIsEnable()
    {
        var currentSection = DoorNewData.GetNextSection();
        GetComponent<Button>().interactable = currentSection != null
            && !DoorNewData.Chapters[currentSection.ChapterIndex].LevelLimit
            && currentSection.IsOpen;
    }

    void OnDisable()
    {
        // Both subscriptions are removed, so a disabled button gets no updates.
        DoorNewData.CurrentSection.RemoveAllListeners(this);
        Datas.UserData.UserEvent.RemoveCallback(UpdateUserData.Event.UpdateUserDataType.LEVEL, OnLevelUpgrade);
    }

    public void OnClick()
    {
        DoorNewData.GoNextSection();
    }
}

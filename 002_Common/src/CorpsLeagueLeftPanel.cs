/*
 * Holds the left tab buttons of the joined league view. Show refreshes the manager tab's
 * visibility and subscribes to the income status so the new-item icon follows it. Hide removes
 * every listener this panel registered.
 */
using static Common.Data.Datas;
using UnityEngine;
using UnityEngine.UI;

public class CorpsLeagueLeftPanel : MonoBehaviour
{
    public Button InforMationBtn;

    public Button MemberBtn;

    public Button DonateBtn;

    public Button JournalBtn;

    public Button ManagerBtn;

    public GameObject NewICon;

    private BookTop _topBar;

    public void Show()
    {
        UpdateManagerBtn();
        AllBuildStatus.CorpsIncome.AddListener(this, delegate (bool status)
        {
            // The null check keeps the callback from using a destroyed icon.
            if (!(NewICon == null))
            {
                NewICon.gameObject.SetActive(status);
            }
        });
    }

    public void Hide()
    {
        AllBuildStatus.CorpsIncome.RemoveAllListeners(this);
    }

    public void UpdateManagerBtn()
    {
        // The manager tab is visible only when the player's position is not POSITION_NON.
        bool flag = CorpsData.OwnDatas.OwnMemberStruct.Position != MemberStruct.POSITION_NON;
        ManagerBtn.gameObject.SetActive(flag);
    }
}

/*
 * Post-battle guide buttons that leave the result screen for another page. Each GoTo method first
 * calls CloseBattleReduceResultPanel, then starts the target controller's Show coroutine through
 * CoroutineEx.
 */
using UnityEngine;

public class BattleAfterEnhanceGuide : MonoBehaviour
{
    void CloseBattleReduceResultPanel()
    {
        // The panel is looked up on the grandparent transform, so this component must sit two
        // levels below the BattleReduceResultPanel object.
        BattleReduceResultPanel controller = transform.parent.parent.ExBindComponent<BattleReduceResultPanel>(string.Empty);

        if (controller != null)
        {
            transform.parent.parent.ExBindComponent<BattleReduceResultPanel>(string.Empty).OnCancel();
        }

        // Runs even when no panel was found, so LsetSceneFromMain is passed to AddtoLastScene on
        // every GoTo call.
        MainMenuController.AddtoLastScene(MainMenuController.LsetSceneFromMain);
    }

    public void onClose() 
    {
        // Only hides this guide; the result panel is not cancelled and AddtoLastScene is not
        // called.
        gameObject.SetActive(false);
    }
    public void GoToDoor()                    //有底牌的 to 天門
    {
        CloseBattleReduceResultPanel();
        CoroutineEx.StartCoroutine(DoorController.Show());
    }
    public void GoToBuild518()
    {
        CloseBattleReduceResultPanel();
        CoroutineEx.StartCoroutine(CardPackController.Show(null));
    }
    public void GoToTeamEdit()
    {
        CloseBattleReduceResultPanel();
        CoroutineEx.StartCoroutine(EnhanceController.Show(string.Empty));
    }
    public void GoToPVP()
    {
        CloseBattleReduceResultPanel();
        CoroutineEx.StartCoroutine(PVPPageController.Show());
    }
	public void GoToMap()
    {
        CloseBattleReduceResultPanel();
        CoroutineEx.StartCoroutine(WarController.Show());
	}
    public void GoToSeason()
    {
        CloseBattleReduceResultPanel();
        CoroutineEx.StartCoroutine(SeasonController.Show());
    }
}

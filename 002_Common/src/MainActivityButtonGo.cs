/*
 * Go button on a daily task row. SetData stores the task index and sets visibility, and a click
 * hides the activity panel and opens the screen for that index. Indexes 1, 3 and 6 show a main
 * menu screen first and then the target screen. Index 0 and unknown indexes only hide the panel.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Engine.Utility;
using Engine.Stage;
using Engine.Message;
using Main;

public class MainActivityButtonGo : MonoBehaviour , IPointerClickHandler
{
    int _itemIndex;

    public void SetData(int index, bool active)
    {
        _itemIndex = index;
        this.gameObject.SetActive(active);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // The panel is hidden for every index, before the switch runs.
        CoroutineEx.StartCoroutine( StageManager.HideStage(SID.MainActivityPanel));
        switch(_itemIndex)
        {
            case 0://天華無雙百將
                break;
            case 1://天下第一武道會
                // StartSerialRoutines runs the main menu routine to completion before starting the
                // season screen.
                CoroutineEx.StartSerialRoutines(
                    MainMenuController.Show(), 
                    SeasonController.Show());
                break;
            case 2://仙界探險
                CoroutineEx.StartCoroutine(DoorController.Show());
                break;
            case 3://魔將召喚
                CoroutineEx.StartSerialRoutines(
                    MainMenuController.Show(),
                    CardPackController.Show());
                break;
            case 4://超梯來店購物抽抽樂
                CoroutineEx.StartCoroutine(MarketController.Show());
                break;
            case 5://天下無双
                CoroutineEx.StartCoroutine(WarController.Show());
                break;
            case 6://魔將養成10個任務
                CoroutineEx.StartSerialRoutines(
                    MainMenuController.ShowTheme(SID.MainMenuCardEditor, null),
                    EnhanceController.Show());
                break;
            default:
                break;
        }
    }

    void changeScene(SID sid)
    {
        // SID.NONE shows message 16190 instead of changing scene; any other id shows the load page
        // and then changes scene.
        if(sid != SID.NONE)
        {
            CoroutineEx.StartSerialRoutines(MainControl.Instance.ShowLoadPage(), StageManager.ChangeScene(sid));
        }
        else
            CommonMessage.createOkUI(Common.Settings.SBSettings.String[16190].Msg); //尚未開放
    }
}

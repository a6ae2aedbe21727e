/*
 * Shows the popup for a non-sage door event. It writes the item name and count, then picks a title
 * string and a background image index by resource type. Countable items show their own count and
 * all others show 1. The coroutine waits until Hide clears _wait.
 */
using System.Collections;
using Common.Settings;
using Engine.Datas;
using Engine.Resource;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasGroup))]
public class DoorEventsGetRewards : BasePage
{
    [Comment("事件圖", CommentType.Info)]
    public RawImage EventImage;

    [Comment("標題", CommentType.Info)]
    public Text TxTitle;

    [Comment("事件獲得數量", CommentType.Info)]
    public Text TxCount;

    private bool _wait;

    private void Awake()
    {
        GetComponent<CanvasGroup>().alpha = 0;
    }

    public void Hide()
    {
        _wait = false;
        gameObject.SetActive(false);
    }

    public IEnumerator ShowGetReward(IResourceItem item, float playSpeed)
    {
        string name = item.ResourceName;
        int count = 1;
        if (item is CountableResourceItem)
        {
            count = (item as CountableResourceItem).Count;
        }

        TxCount.text = "<color=#E1CF9F>{1}</color> x {2}".ExCombineString(name, count);

        int picIndex;
        string title;

        switch (item.ResourceType)
        {
            case ResourceItemType.MONEY:
                // Money above 400 always uses image 9 and string 500. Smaller amounts draw one
                // random seed that picks both the image (21 plus the seed) and the title (540 plus
                // the seed), so they stay paired.
                if (count > 400)
                {
                    picIndex = 9;
                    title = SBSettings.String[500].Msg;
                }
                else
                {
                    const int S = 540;
                    int seed = RandomEx.GetInt(0, 3);
                    picIndex = 21 + seed;
                    title = SBSettings.String[S + seed].Msg;
                }
                break;
            case ResourceItemType.STAMINA:
                picIndex = 5;
                title = SBSettings.String[508].Msg;
                break;
            case ResourceItemType.JADE2:
                picIndex = 8;
                title = SBSettings.String[503].Msg;
                break;
            case ResourceItemType.JADE3:
                picIndex = 6;
                title = SBSettings.String[502].Msg;
                break;
            case ResourceItemType.JADE4:
                picIndex = 7;
                title = SBSettings.String[501].Msg;
                break;
            case ResourceItemType.FESTIVAL_TOKEN:
                // Festival tokens draw an image from a fixed list and always use the same literal
                // title.
                picIndex = RandomEx.GetOne(new[] { 25, 27, 29, 30, 31, 32, 33, 34, 35, 36, 38, 40 });
                title = "恭喜發財發紅包";
                break;
            case ResourceItemType.PLAYER_CARD:
                const int P = 503;
                // The same random value picks both the image and the title id. For example, a
                // value of 2 gives image p2 and string 505.
                picIndex = RandomEx.GetInt(1, 4);
                title = SBSettings.String[P + picIndex].Msg;
                break;
            default:
                title = string.Empty;
                // For unhandled types the title is empty and image index 0 is requested.
                picIndex = 0;
                DebugEx.LogError("未設定的事件獎勵標題:", item.ToString());
                break;
        }

        TxTitle.text = title;

        gameObject.SetActive(true);

        GetComponent<Animator>().speed = playSpeed;

        // The image path is built from picIndex.
        EventImage.ExSetTextureFromBundle("images/door/event/p{1}".ExCombineString(picIndex), 1, StorageType.Not);

        _wait = true;
        while (_wait)
        {
            yield return null;
        }
    }
}

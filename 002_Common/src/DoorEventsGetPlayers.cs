/*
 * Shows a collected sage's name and portrait, marks the card as collected on the current section,
 * and refreshes the side menu. The coroutine then waits until Hide clears _wait. Alpha starts at 0
 * in Awake, and the Animator runs at the speed passed in.
 */
using System.Collections;
using Common.Players;
using Common.Players.Enums;
using Common.Settings;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasGroup))]
public class DoorEventsGetPlayers : BasePage
{
    [Comment("賢者圖", CommentType.Info)]
    public RawImage PlayerImage;

    [Comment("賢者名", CommentType.Info)]
    public Text PlayerName;

    [Comment("左列賢者選單", CommentType.Info)]
    public DoorChooseDoorSectionMenu SectionMenu;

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

    public IEnumerator ShowGetPlayer(PlayerDB player, float playSpeed)
    {
        PlayerName.text = player.Name;

        player.AddPlayerImage(PlayerImageSize.GREAT, PlayerImage);
        gameObject.SetActive(true);

        GetComponent<Animator>().speed = playSpeed;

        // Collection is recorded before the wait, so it holds even if the popup is never closed.
        DoorNewData.CurrentSection.Value.SetCollect(player.CardId);
        SectionMenu.RefreshCollects();

        _wait = true;
        while (_wait)
        {
            yield return null;
        }
    }
}

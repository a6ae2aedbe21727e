/*
 * Full-clear animation page that shows the captain's large image and the flag of the captain's
 * camp. Awake sets both up once from UserData.Captain. Show activates the page, waits for the
 * animation controller and deactivates it again.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using static Common.Data.Datas;
using Common.Players;
using Common.Players.Enums;
using Engine.Utility;
using HeavyDutyInspector;

public class DoorCompleteAwardFinish : BasePage
{
    #region inspector

    [Comment("主將圖", CommentType.Info)]
    public RawImage ImgPlayer;

    [Comment("國別旗標", CommentType.Info)]
    public GameObject[] CampFlag;

    [Comment("動畫", CommentType.Info)]
    public SingleAnimationController AnimationController;

    #endregion

    void Awake()
    {
        var player = new PlayerBase(UserData.Captain);
        player.AddPlayerImage(PlayerImageSize.GREAT, ImgPlayer);

        // CampId is 1-based: camp 2 turns on CampFlag[1] and turns the others off. The loop is
        // fixed at 4, so CampFlag needs four entries.
        var campId = player.CampId - 1;

        for (var i = 0; i < 4; i++)
        {
            CampFlag[i].SetActive(i == campId);
        }
    }

    public IEnumerator Show()
    {
        gameObject.SetActive(true);
        yield return StartCoroutine(AnimationController.Show());
        gameObject.SetActive(false);
    }
}

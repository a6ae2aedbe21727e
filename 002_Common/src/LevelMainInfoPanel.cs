/*
 * Fills a panel about a campaign's main general from a PlayerBase: the large portrait, camp icon,
 * name and a row of stars. A long press opens the big card view for that general. The card is
 * built fresh from CardId rather than from the bound object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Common.Players;
using Common.Players.Enums;
using HeavyDutyInspector;
using static Common.Data.Datas;
using Common.Settings;

    public class LevelMainInfoPanel : BaseObj<PlayerBase>
{
    [Comment("戰役主將圖片", CommentType.Info)]
    public RawImage UIImage;
    [Comment("主將國家 (0魏,1蜀,2吳,3其他,4漢)", CommentType.Info)]
    public Image UICamp;
    public Sprite[] UICampSource;
    [Comment("主將姓名", CommentType.Info)]
    public Text UIName;
    [Comment("主將星數", CommentType.Info)]
    public GameObject[] UIStars;
    public GameObject StarsGroup;

    protected override void InitialCardInfo()
    {
        _info.AddPlayerImage(PlayerImageSize.GREAT, UIImage);
        SetCamp(_info.Camp);
        SetTextContent(UIName, _info.Name);
        SetStar();
    }

    /// <summary>
    /// Overridden with an empty body, so nothing is cleared here when the card is reset.
    /// </summary>
    protected override void ClearCardInfo()
    {
    }

    /// <summary>
    /// Returns early when no camp image is assigned. The camp-to-index mapping otherwise matches
    /// the field comment, with unlisted camps using index 0.
    /// </summary>
    public void SetCamp(PlayerCamp camp)
    {
        if (UICamp == null)
        { 
            return;
        }
        int tempInt = 0;
        switch (camp)
        {
            case PlayerCamp.WEI:
                tempInt = 0;
                break;
            case PlayerCamp.SHU:
                tempInt = 1;
                break;
            case PlayerCamp.WU:
                tempInt = 2;
                break;
            case PlayerCamp.OTHER:
                tempInt = 3;
                break;
            case PlayerCamp.HAN:
                tempInt = 4;
                break;
        }
        SetImageSprite(UICamp, UICampSource[tempInt],true);
    }

    /// <summary>
    /// The parity of Star picks the group offset: 4 stars gives x -50 and 3 stars gives x -26. All
    /// stars are then hidden and the first Star entries are shown.
    /// </summary>
    public void SetStar()
    {
        Vector3 pos = _info.Star % 2 == 0 ? new Vector3(-50f, -238f, 0f) : new Vector3(-26f, -238f, 0f);
        StarsGroup.transform.localPosition = pos;

        for (int i = 0; i < UIStars.Length; i++)
        {
            UIStars[i].SetActive(false);
        }
        for (int i = 0; i < _info.Star; i++)
        {
            UIStars[i].SetActive(true);
        }
    }


    public void OnSendLongPress()
    {
        OnSendLongPressCardMessage(null);
    }

    /// <summary>
    /// The param argument is ignored. A single-entry list is built around a new PlayerBase made
    /// from _info.CardId and handed to the big card coroutine.
    /// </summary>
    public void OnSendLongPressCardMessage(object[] param)
    {
        IList<PlayerBase> players = new List<PlayerBase>();
        PlayerBase player = new PlayerBase(_info.CardId);

        players.Add(player);
        CoroutineEx.StartCoroutine(BigCardPanel.ShowByPlayerBase(players, player));
    }
}

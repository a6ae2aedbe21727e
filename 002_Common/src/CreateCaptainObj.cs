/*
 * Card view for a captain candidate. Once BaseObj supplies the PlayerBase in _info,
 * InitialCardInfo sets the position icon from PostTypeSource indexed by TypeId and adds the large
 * player image. It then loads the name texture whose path ends in the card id.
 */
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;
using Engine;
using Engine.Datas;
using Common.Settings;
using Common.Players;
using Common.Players.Enums;

/// <summary>
/// 選投手和助手
/// </summary>
public class CreateCaptainObj : BaseObj<PlayerBase>
{
    /// <summary>
    /// 0:投手，1:野手
    /// </summary>
    [Comment("職位(0:投手,1:野手)", CommentType.Info)]
    public Image UIPostType;
    public Sprite[] PostTypeSource;

    [Comment("角色圖", CommentType.Info)]
    public RawImage UIImage;
    [Comment("角色姓名", CommentType.Info)]
    public RawImage UIName;

    protected override void InitialCardInfo()
    {
        SetImageSprite(UIPostType, PostTypeSource[_info.TypeId]);
        _info.AddPlayerImage(PlayerImageSize.GREAT, UIImage);

        // For card id 5 the path is Create/Images/Captain/character_tx5.
        CoroutineEx.StartCoroutine(RequestTexture(UIName,
            string.Format("Create/Images/Captain/character_tx{0}", _info.CardId), 1));
    }
}

/*
 * Swaps the title sprite by stage: PVP uses TitleSource[0], Corps uses [2], and any other SID
 * keeps the current sprite. The image is always resized to the sprite's native size.
 */
using UnityEngine;
using UnityEngine.UI;
using HeavyDutyInspector;

public class MainMenuTopMulitTitleObj : MonoBehaviour
{
    [Comment("標題", CommentType.Info)]    
    public Image UITitle;

    [Comment("標題資源(0 校場, 1 排行榜, 2 球團)", CommentType.Info)]
    public Sprite[] TitleSource;

    public void SetTitle(SID sid)
    {
        switch (sid)
        {
            case (SID.PVPPageController):       UITitle.sprite = TitleSource[0];        break;
            case (SID.CorpsController):         UITitle.sprite = TitleSource[2];        break;
        }
        UITitle.SetNativeSize();
    }
}

/*
 * Sets up an activity pack card: it starts loading the pack's banner texture, picks the currency
 * icon, then runs the shared pack setup for the balance and shelf time.
 */
using Common.Mall;
using UnityEngine.UI;
using UnityEngine;

public class ActivitiesPackInfo : BasePackInfo
{
    [HeavyDutyInspector.Comment("包Icon種類(0:元寶)", HeavyDutyInspector.CommentType.Info)]
    public Sprite[] UIPackIconSource;

    [HeavyDutyInspector.Comment("消費Icon", HeavyDutyInspector.CommentType.Info)]
    public Image UIPackIcon;

    [HeavyDutyInspector.Comment("卡包Banner", HeavyDutyInspector.CommentType.Info)]
    public RawImage UIBanner;


    protected override void InitialCardInfo()
    {
        // The banner is requested on a coroutine, so the rest of the setup runs without waiting
        // for the texture.
        CoroutineEx.StartCoroutine(RequestTexture(UIBanner, _info.BannerPath, 1));

        // Only GOLD is matched, so every currency, GOLD or not, uses sprite index 0.
        int sourceIndex = 0;
        switch (_info.Currency)
        {
            case ResourceItemType.GOLD:
                sourceIndex = 0;
                break;
        }
        SetImageSprite(UIPackIcon, UIPackIconSource[sourceIndex], false);
        base.InitialCardInfo();
    }
}

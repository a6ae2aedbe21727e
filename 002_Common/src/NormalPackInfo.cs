/*
 * Pack card for the currency packs. It maps the pack's currency to a sprite index and a tip string
 * id, applies the title and icon sprites, and shows the war-flag hint only for war-flag packs. It
 * then runs the shared setup, and the tip button shows the chosen string.
 */
using UnityEngine.UI;
using UnityEngine;

public class NormalPackInfo : BasePackInfo
{
    [HeavyDutyInspector.Comment("包標題種類(0:金,1:銀,2:銅,3:鐵,4:戰旗,5:菁英幣)", HeavyDutyInspector.CommentType.Info)]
    public Sprite[] UIPackTitleSource;

    [HeavyDutyInspector.Comment("包Icon種類(0:金,1:銀,2:銅,3:鐵,4:戰旗,5:菁英幣)", HeavyDutyInspector.CommentType.Info)]
    public Sprite[] UIPackIconSource;

    [HeavyDutyInspector.Comment("標題", HeavyDutyInspector.CommentType.Info)]
    public Image UIPackTitle;

    [HeavyDutyInspector.Comment("標題Icon", HeavyDutyInspector.CommentType.Info)]
    public Image UIPackTitleIcon;

    [HeavyDutyInspector.Comment("消費Icon", HeavyDutyInspector.CommentType.Info)]
    public Image UIPackIcon;

    [HeavyDutyInspector.Comment("戰旗包提示", HeavyDutyInspector.CommentType.Info)]
    public GameObject UIWarFlagTip;

    private int _tipId;

    protected override void InitialCardInfo()
    {
        int sourceIndex = 0;
        // The Btn_Tip child is shown again and the war-flag hint hidden on every setup, so a
        // reused card drops the previous pack's state.
        GameObject tip = transform.ExBindComponent<Button>("Btn_Tip").gameObject;
        tip.SetActive(true);
        UIWarFlagTip.SetActive(false);
        // A currency not listed, GOLD included, keeps index 0, and _tipId keeps whatever value it
        // held before.
        switch(_info.Currency)
        {
            case ResourceItemType.JADE1:
                sourceIndex = 0;
                _tipId = 2112;
                break;
            case ResourceItemType.JADE2:
                sourceIndex = 1;
                _tipId = 2113;
                break;
            case ResourceItemType.JADE3:
                sourceIndex = 2;
                _tipId = 2114;
                break;
            case ResourceItemType.JADE4:
                sourceIndex = 3;
                _tipId = 2115;
                break;
            case ResourceItemType.WAR_FLAG:
                sourceIndex = 4;
                _tipId = 2105;
                UIWarFlagTip.SetActive(true);
                break;
            case ResourceItemType.ELITE_TOKEN:
                sourceIndex = 5;
                _tipId = 2116;
                break;
        }
        // Both sprite arrays are read at the same index, so each needs an entry for every index
        // used here.
        SetImageSprite(UIPackTitle, UIPackTitleSource[sourceIndex], false);
        SetImageSprite(UIPackTitleIcon, UIPackIconSource[sourceIndex], false);
        SetImageSprite(UIPackIcon, UIPackIconSource[sourceIndex], false);
        base.InitialCardInfo();
    }

    public void OnClickPackTip()
    {
        // Shows the chosen string as a normal tip at a fixed position.
        TipManager.ShowTip(Tip.TipID.NormalTip, Common.Settings.SBSettings.String[_tipId].Msg, new UnityEngine.Vector3(130, 275, 0));
    }
}

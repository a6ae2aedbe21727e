/*
 * Shows one login reward entry from its LoginRewardData. Initialize creates a ResourceItemBoard
 * under UIParent from a prefab on first use, fills it, and sets mask, received stamp, selection,
 * arrow and light effect from the data's flags. Each setter does nothing when its object isn't
 * assigned. LoginRewardData holds these flags and the reward package id.
 */
using UnityEngine;
using UnityEngine.UI;

using static Common.Data.Datas;
using Common.Settings;
using Engine;
using Engine.Utility;

/// <summary>
/// ===============類 資訊===============
/// </summary>
public class LoginRewardItem : BaseObj<LoginRewardData> {
    /// <summary>
    /// 閃光特效
    /// </summary>
    [HeavyDutyInspector.Comment("閃光特效", HeavyDutyInspector.CommentType.Info)]
    public GameObject UILightEffect;

    /// <summary>
    /// 壓黑 遮罩
    /// </summary>
    [HeavyDutyInspector.Comment("壓黑遮罩", HeavyDutyInspector.CommentType.Info)]
    public GameObject UIMask;

    /// <summary>
    /// 選取框
    /// </summary>
    [HeavyDutyInspector.Comment("選取框", HeavyDutyInspector.CommentType.Info)]
    public GameObject UISelect;

    /// <summary>
    /// 已領取
    /// </summary>
    [HeavyDutyInspector.Comment("已領取", HeavyDutyInspector.CommentType.Info)]
    public GameObject UIReceive;

    /// <summary>
    /// 箭頭
    /// </summary>
    [HeavyDutyInspector.Comment("箭頭", HeavyDutyInspector.CommentType.Info)]
    public GameObject UIArrow;

    /// <summary>
    /// 實例貼上的父物件
    /// </summary>
    [HeavyDutyInspector.Comment("實例貼上的父物件", HeavyDutyInspector.CommentType.Info)]
    public GameObject UIParent;

    /// <summary>
    /// Created on the first Initialize call and reused on later ones.
    /// </summary>
    private ResourceItemBoard _resourceItem;

    public void Initialize() {
        if (_resourceItem == null) {
            // as GameObject yields null if the loaded asset is not a GameObject.
            var obj = Resources.Load(ResourceItemBoard.PrefabeURL, typeof(GameObject)) as GameObject;
            var item = UIParent.ExAddChild(obj);
            _resourceItem = item.GetComponent<ResourceItemBoard>();
        }

        // Reads _info, so the card data must be assigned before Initialize is called.
        _resourceItem.Initialize(_info.GetResourceItem(), _info.Data);
        // Received drives both the dark mask and the received stamp.
        SetMask(_info.Received);
        SetReceive(_info.Received);
        SetSelect(_info.Selected);
        SetArrow(_info.ShowArrow);
        SetLightEffect(_info.ShowLightEffect);
    }

    public void SetMask(bool show) {
        if (UIMask == null) {
            return;
        }

        UIMask.SetActive(show);
    }

    public void SetSelect(bool selected) {
        if (UISelect == null) {
            return;
        }

        UISelect.SetActive(selected);
    }

    public void SetReceive(bool receive, bool playEffect = false) {
        if (UIReceive == null) {
            return;
        }

        UIReceive.SetActive(receive);
        // UIReceive is expected to carry an Animator. Without playEffect it plays Empty, so the
        // stamp shows without animating.
        var m = UIReceive.GetComponent<Animator>();
        if (playEffect) {
            m.Play("LoginAward_Receive");
        } else {
            m.Play("Empty");
        }
    }

    public void SetArrow(bool show) {
        if (UIArrow == null) {
            return;
        }

        UIArrow.SetActive(show);
    }

    public void SetLightEffect(bool show) {
        if (UILightEffect == null) {
            return;
        }

        UILightEffect.SetActive(show);

        // The light animation is restarted only when the effect is shown.
        if (show) {
            var m = UILightEffect.GetComponent<Animator>();
            m.Play("LoginAward_light");
        }
    }
}

/// <summary>
/// 登入獎勵 三個禮包點數資料
/// </summary>
public class LoginRewardData {
    /// <summary>
    /// 是否被選取
    /// </summary>
    public bool Selected;
    /// <summary>
    /// 已領取獎勵
    /// </summary>
    public bool Received;
    /// <summary>
    /// 是否已點擊獎勵
    /// </summary>
    public bool ShowArrow;
    /// <summary>
    /// 是否為未領過的獎勵
    /// </summary>
    public bool ShowLightEffect;

    /// <summary>
    /// 對應資源的編號
    /// </summary>
    public int RewardId;
    /// <summary>
    /// 資源顯示設定
    /// </summary>
    public ResourceItemBoardStruc Data;

    /// <summary>
    /// 取得獎勵本體
    /// </summary>
    /// <returns>資源本體</returns>
    public IResourceItem GetResourceItem() {
        // Uses only the package's first item; an empty package makes the index throw.
        return SBResource.GetResoureItemsFromPackage(RewardId)[0];
    }
}

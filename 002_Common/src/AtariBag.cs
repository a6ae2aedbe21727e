/*
 * Drives one treasure-chest visual: a tier label image plus glow, level-up and fly effects. All
 * effects are hidden in Awake until the caller turns them on.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class AtariBag : MonoBehaviour
{
    [HeavyDutyInspector.Comment("金銀銅鐵文字", HeavyDutyInspector.CommentType.Info)]
    public Image ImgTx;

    [HeavyDutyInspector.Comment("寶箱閃爍動畫", HeavyDutyInspector.CommentType.Info)]
    public GameObject EffectLight;

    [HeavyDutyInspector.Comment("寶箱升級動畫", HeavyDutyInspector.CommentType.Info)]
    public AtariEffectTreasureChestLvUp EffectLvUp;

    [HeavyDutyInspector.Comment("寶箱飛行動畫", HeavyDutyInspector.CommentType.Info)]
    public GameObject EffectFly;

    private void Awake()
    {
        EffectLight.SetActive(false);
        EffectLvUp.gameObject.SetActive(false);
        EffectFly.SetActive(false);
    }

    public void SetText(Sprite img)
    {
        ImgTx.sprite = img;
    }

    public void PlayLight(bool value)
    {
        EffectLight.SetActive(value);
    }

    public void PlayFly()
    {
        // Only switches the fly effect on; nothing in this class switches it off again.
        EffectFly.SetActive(true);
    }

    /// <summary>
    /// Hides the label while the level-up effect runs from the current sprite to newLv, then shows
    /// the label with the new sprite.
    /// </summary>
    public IEnumerator PlayLvUp(Sprite newLv)
    {
        ImgTx.gameObject.SetActive(false);
        yield return StartCoroutine(EffectLvUp.PlayLvUp(ImgTx.sprite, newLv));
        ImgTx.sprite = newLv;
        ImgTx.gameObject.SetActive(true);
    }
}

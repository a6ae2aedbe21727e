using Engine.Utility;
using HeavyDutyInspector;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class AtariEffectTreasureChestLvUp : MonoBehaviour
{
#if AboutInspector
    [Comment("舊等級", CommentType.Info)]
#endif
    public Image ImgOldLv;
#if AboutInspector
    [Comment("新等級", CommentType.Info)]
#endif
    public Image ImgNewLv;

    bool _playing;

    public IEnumerator PlayLvUp(Sprite oldLv, Sprite newLv)
    {
        gameObject.SetActive(true);
        ImgOldLv.sprite = oldLv;
        ImgNewLv.sprite = newLv;
        _playing = true;
        while (_playing)
        {
            yield return null;
        }
        gameObject.SetActive(false);
    }

    public void Done()
    {
        _playing = false;
    }
}

/*
 * Shows FireEffect while AllBuildStatus.EliteFighting is true. The listener is added on enable,
 * and all of this object's listeners are removed on disable.
 */
using UnityEngine;
using Common.Settings;
using Common.Settings.Tables;

/// <summary>
/// 精安戰特效
/// </summary>
public class MainEliteEffect : MonoBehaviour
{
    public GameObject FireEffect;   // 火焰效果物件

    private void OnEnable()
    {
        AllBuildStatus.EliteFighting
            .AddListener(this, v =>
            {
                FireEffect.SetActive(v);
            });
    }

    private void OnDisable()
    {
        AllBuildStatus.EliteFighting.RemoveAllListeners(this);
    }


}

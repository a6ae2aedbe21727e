/*
 * One firework image that moves to a random spot inside its parent and takes a random colour; when
 * it finishes, it goes back to its factory for a delayed relaunch.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class BattleFireworksAC : MonoBehaviour
{
    private BattleFireworksFactoryAC _factory;

    public void Init(BattleFireworksFactoryAC factory)
    {
        _factory = factory;
    }

    public void Show()
    {
        // 位置
        var size = (gameObject.transform.parent as RectTransform).sizeDelta;
        // Offsets stay within half the parent's sizeDelta on each axis, which keeps the image
        // inside the parent rect; the parent must be a RectTransform.
        var halfHeight = size.x/2;
        var halfWidth = size.y/2;
        transform.localPosition = new Vector3(RandomEx.GetFloat(-halfHeight, halfHeight), RandomEx.GetFloat(-halfWidth, halfWidth), 0f);
        // Each RGB channel is drawn from 50 to 255, which keeps out dark colours; alpha stays
        // fully opaque.
        var color = new Color32((byte)RandomEx.GetInt(50, 255), (byte)RandomEx.GetInt(50, 255), (byte)RandomEx.GetInt(50, 255), 255);
        GetComponent<Image>().color = color;
        gameObject.SetActive(true);
    }

    public void FireDone()
    {
        gameObject.SetActive(false);
        // Init must have run first, or _factory is null here.
        _factory.ReFire(this);
    }
}

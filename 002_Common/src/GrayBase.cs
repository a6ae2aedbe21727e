/*
 * Base for components that gray out UI graphics by swapping in a shared material built from a gray
 * shader. Each subclass decides in ReDrawGray which graphics receive GetMaterial's result.
 * Changing GrayScale, or enabling the object, asks for a redraw through SetMaterialDirty.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public abstract class GrayBase : MonoBehaviour
{
    /// <summary>
    /// Materials are shared by every instance with the same scale and are keyed by exact float
    /// value; a separate cache holds the variant for graphics under a Mask.
    /// </summary>
    static Dictionary<float, Material> _grayMap = new Dictionary<float, Material>();
    static Dictionary<float, Material> _grayMaskMap = new Dictionary<float, Material>();

    [SetProperty("GrayScale")]
    [Range(0f, 1f)]
    [SerializeField]
    private float _grayScale = 1f;
    public float GrayScale
    {
        get
        {
            return _grayScale;
        }
        set
        {
            _grayScale = value;
            SetMaterialDirty();
        }
    }

    protected abstract void ReDrawGray();

    void OnEnable()
    {
        SetMaterialDirty();
    }

    protected Material GetMaterial()
    {
        bool isMask = GetComponentInParent<Mask>() != null;
        var mat_map = (isMask) ? _grayMaskMap : _grayMap;

        Material mat = null;
        if (mat_map.ContainsKey(_grayScale))
        {
            mat = mat_map[_grayScale];
            // A destroyed material compares equal to null in Unity, so its stale entry is removed
            // and rebuilt below.
            if (mat == null) { mat_map.Remove(_grayScale); }
        }
        if (mat == null)
        {
            Shader shader = (isMask)
                                ? Resources.Load<Shader>("Shaders/GrayColorInMask")
                                : Resources.Load<Shader>("Shaders/GrayColor");
            mat = new Material(shader);
            mat.SetFloat("_GrayScale", _grayScale);
            mat_map[_grayScale] = mat;
        }
        return mat;
    }

    protected void SetMaterialDirty()
    {
        // Redraws happen only in play mode on an active object, so changes made in edit mode do
        // not repaint.
        if (gameObject.activeSelf && Application.isPlaying)
        {
            ReDrawGray();
        }
    }
}

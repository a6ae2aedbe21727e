/*
 * Shows or hides every Graphic under a Toggle's check graphic to match its on state. Awake sets
 * their alpha at once from isOn, in edit mode too. In play mode it also subscribes to
 * onValueChanged. Later changes fade the child graphics in or out over 0.1 seconds, or snap them
 * at once when the toggle's transition is None.
 */
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.Events;

[ExecuteInEditMode]
[RequireComponent(typeof(Toggle))]
public class ToggleCheckedGroup : MonoBehaviour {
    //---------------------------------------------------------------------
    private Toggle _toggle;
    //---------------------------------------------------------------------
    void Awake()
    {
        _toggle = this.GetComponent<Toggle>();

        Graphic targetGraphic = _toggle.graphic;
        if (targetGraphic != null)
        {
            bool visible = _toggle.isOn;
            Graphic[] graphics = targetGraphic.GetComponentsInChildren<Graphic>();
            foreach (Graphic g in graphics)
            {
                // GetComponentsInChildren includes the target graphic itself, so here it is set
                // too. The change handler skips it and leaves it to the Toggle.
                g.canvasRenderer.SetAlpha(visible ? 1.0f : 0.0f);
            }
        }

        if (Application.isPlaying)
            _toggle.onValueChanged.AddListener(OnToggleValueChanged);

    }
	//---------------------------------------------------------------------
    private void OnToggleValueChanged(bool value)
    {
        Graphic targetGraphic = _toggle.graphic;
        if (targetGraphic != null)
        {
            bool spriteSwap = _toggle.toggleTransition == Toggle.ToggleTransition.None;
            Graphic[] graphics = targetGraphic.GetComponentsInChildren<Graphic>();
            foreach (Graphic g in graphics)
            {
                if (g != targetGraphic)
                {
                    if (Application.isPlaying)
                    {
                        // The last argument makes the fade ignore Time.timeScale, so it still runs
                        // while the game is paused.
                        g.CrossFadeAlpha(value ? 1.0f : 0.0f, spriteSwap ? (0.0f) : (0.1f), true);
                    }
                    else
                    {
                        g.canvasRenderer.SetAlpha(value ? 1.0f : 0.0f);
                    }
                }
            }
        }
    }
    //---------------------------------------------------------------------
}

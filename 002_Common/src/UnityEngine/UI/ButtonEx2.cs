using UnityEngine;

namespace UnityEngine.UI
{
    /// <summary>
    /// ButtonEx that calls Disable when it turns non-interactable and Normal when it turns back, so
    /// subclasses restyle their own graphics with the state.
    /// </summary>
    public class ButtonEx2 : ButtonEx
    {
        /// <summary>
        /// Materials shared by the disabled look.
        /// </summary>
        protected static class Control
        {
            static Material _textDisableMaterial;

            public static Material TextDisableMaterial
            {
                get
                {
                    if (_textDisableMaterial == null)
                    {
                        _textDisableMaterial = new Material(Resources.Load<Shader>("Shaders/GrayColor"));
                    }
                    return _textDisableMaterial;
                }
            }
        }

        protected override void DoStateTransition(SelectionState state, bool instant)
        {
            base.DoStateTransition(state, instant);
            if (state == SelectionState.Disabled)
            {
                Disable();
            }
            else
            {
                Normal();
            }
        }

        protected virtual void Normal()
        {
        }

        protected virtual void Disable()
        {
        }
    }
}

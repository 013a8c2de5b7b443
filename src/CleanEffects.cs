/*
 * On light quality, thins out the UI effects under this object when it wakes. The GetCleanEffects
 * editor action fills the three serialized lists, inactive children included. It also removes
 * every UIButtonSound found anywhere in the hierarchy.
 */
using UnityEngine;

public class CleanEffects : MonoBehaviour
{
    [SerializeField]
    private TweenPosition[] _tweenPosition;

    [SerializeField]
    private UIButtonColor[] _buttonColors;

    [SerializeField]
    private UIButtonOffset[] _buttonOffsets;

    [ContextMenu("Собрать эффекты для удаления")]
    private void GetCleanEffects()
    {
        _tweenPosition = this.GetComponentsInChildren<TweenPosition>(true);
        _buttonColors  = this.GetComponentsInChildren<UIButtonColor>(true);
        _buttonOffsets = this.GetComponentsInChildren<UIButtonOffset>(true);
        UIButtonSound[] sound = this.GetComponentsInChildren<UIButtonSound>(true);
        if (sound != null)
        {
            Debug.Log("Clean sound " + sound.Length);
            foreach (UIButtonSound snd in sound)
            {
                // DestroyImmediate is used because this runs from the editor menu outside play
                // mode, where Destroy cannot be used.
                DestroyImmediate(snd);
            }
        }
    }

    /// <summary>
    /// Lists cached from the editor are reused, and a null or empty list is collected at runtime. Tweens are
    /// destroyed, but button effects are only disabled.
    /// </summary>
    void Awake()
    {
        if (Manager.LightQulity)
        {
            if (_tweenPosition == null || _tweenPosition.Length == 0)
            {
                _tweenPosition = this.GetComponentsInChildren<TweenPosition>(true);
            }
            if (_tweenPosition != null)
            {
                foreach (TweenPosition twnPos in _tweenPosition)
                {
                    // DestroyImmediate removes each tween right away rather than at the end of the
                    // frame.
                    DestroyImmediate(twnPos);
                }
            }
            if (_buttonColors == null || _buttonColors.Length == 0)
            {
                _buttonColors = this.GetComponentsInChildren<UIButtonColor>(true);
            }
            if (_buttonColors != null)
            {
                foreach (UIButtonColor btn in _buttonColors)
                {
                    // Disabling keeps the component and its settings on the object while its
                    // effect stops.
                    btn.enabled = false;
                }
            }
            if (_buttonOffsets == null || _buttonOffsets.Length == 0)
            {
                _buttonOffsets = this.GetComponentsInChildren<UIButtonOffset>(true);
            }
            if (_buttonOffsets != null)
            {
                foreach (UIButtonOffset btnOff in _buttonOffsets)
                {
                    btnOff.enabled = false;
                }
            }
        }
    }
}

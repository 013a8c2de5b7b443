/*
 * Drives a bar shader through the first renderer's material. valueIndicator clamps its input to
 * 0..1 and writes _Progress. Setting reset to true restores full progress and colorIndicator, and
 * show switches the first two renderers together.
 */
using UnityEngine;

public class HealthBar : MonoBehaviour 
{ 
    private Material _matIndicator;

    [SerializeField]
    private Renderer[] rendHealthBar;

    [SerializeField]
    private Color colorIndicator = Color.blue;


    public bool show
    {
        set
        {
            // Only the first renderer is compared, so the second one is expected to be in the same
            // state.
            if (rendHealthBar[0].enabled != value)
            {
                rendHealthBar[0].enabled = value;
                rendHealthBar[1].enabled = value;
            }
        }
    }

    public bool reset
    {
        set
        {
            if(value)
            {
                matIndicator.SetFloat("_Progress", 1f);
                matIndicator.SetColor("_Color", colorIndicator);
            }
        }
    }

    private Material matIndicator
    {
        get
        {
            if (!_matIndicator)
            {
                // Renderer.material gives this renderer its own material copy, so bars do not
                // share progress.
                _matIndicator = rendHealthBar[0].material;
            }
            return _matIndicator;
        }
    }

    public float valueIndicator
    {
        set
        {
            if (value < 0)
            {
                value = 0;
            }
            else if (value > 1)
            {
                value = 1f;
            }
            matIndicator.SetFloat("_Progress", value);
        }

    }
}

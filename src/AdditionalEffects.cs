/*
 * Switches a set of scene renderers and particle emitters on or off together through one
 * write-only property.
 */
using UnityEngine;

[System.Serializable]
public class AdditionalEffects
{
    [SerializeField]
    Renderer[] showAfterBuildRender;
    [SerializeField]
    ParticleSystem[] showAfterBuildPartycle;

    public bool Show
    {
        set
        {
            // Either array may be null, and that group is then skipped. True enables each renderer
            // and turns on emission for each particle system.
            if (showAfterBuildRender != null)
            {
                int i = showAfterBuildRender.Length;
                for (int k = 0; k < i; k++)
                {
                    showAfterBuildRender[k].enabled = value;
                }
            }
            if (showAfterBuildPartycle != null)
            {
                int i = showAfterBuildPartycle.Length;
                for (int k = 0; k < i; k++)
                {
                    showAfterBuildPartycle[k].enableEmission = value;
                }

            }
        }
    }

}

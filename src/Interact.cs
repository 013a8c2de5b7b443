/*
 * Gives hover feedback on a target transform and a material instance. OnMouseOver starts
 * ScaleHover once per hover, growing to the base scale times 1 + HoverKef over about 0.25 s.
 * OnMouseExit, or OnDisable when CorrectDisable is set, goes through EndedHover. That resets the
 * shine to 1 and shrinks back to the base scale over about 0.15 s. Hover marks a grow in progress,
 * startOver marks a shine change, and HoverExit blocks a new grow until the shrink ends.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// While the mouse is over, sets the shine and scales up by HoverKef. Both are skipped during
/// BrameroGameOn or on light quality.
/// </summary>
public class Interact : MonoBehaviour
{
    public bool HoverScale;

    public float HoverKef = 0.14f;

    public bool ShineEffect;

    public bool IgnoreLocationCurrent;

    public bool CorrectDisable;

    private Material myMat;

    /// <summary>
    /// Uses linkRender, or the child named Tent3 when it is empty, and keeps that renderer's own
    /// material instance.
    /// </summary>
    private Material shareMat
    {
        get
        {
            if(myMat == null)
            {
                if(linkRender == null)
                {
                    linkRender = transform.FindChild("Tent3").renderer;
                }
                myMat = linkRender.material;
            }
            return myMat;
        }
    }

    [SerializeField]
    private Renderer linkRender;

    private float SetShine
    {
        set
        {
            // Values under 1 are raised to 1, the resting shine that EndedHover restores.
            float bufValue = value < 1f ? 1f : value;
            shareMat.SetFloat("_Shine", bufValue);
        }
    }

    void OnDisable()
    {
        if (CorrectDisable)
        {
            EndedHover();
        }
    }

    private bool startOver = false;

    private bool HoverExit = false;
    void OnMouseOver()
    {
        if (StaticMethods.BrameroGameOn || Manager.LightQulity)
        {
            return;
        }
        if (!startOver)
        {
            if(ShineEffect)
            {
                SetShine = 1.5f;
            }
            startOver = true;
        }
        if (!Hover && HoverScale && !HoverExit)
        {
            Hover = true;
            StartCoroutine(ScaleHover());
        }

    }

    void OnMouseExit()
    {
        EndedHover();
    }

    private void EndedHover()
    {
        if (startOver)
        {
            startOver = false;
            if (ShineEffect)
            {
                SetShine = 1.0f;
            }
        }

        if (Hover)
        {
            if (!HoverExit)
            {
                HoverExit = true;
                BreakScale();
            }
            Hover = false;
        }
    }

    [SerializeField]
    private Transform myTrans;

    private Vector3 standartScale;
    private Vector3 hoverScale;

    bool startInitTrans = false;

    /// <summary>
    /// On first access, records the current scale as standartScale and precomputes hoverScale, so 1
    /// with HoverKef 0.14 gives 1.14. Later changes to HoverKef have no effect.
    /// </summary>
    private Transform cashedTrans
    {
        get
        {
            if (!startInitTrans)
            {
                startInitTrans = true;
                if(myTrans == null && linkRender!=null)
                {
                    myTrans = linkRender.transform;
                }
                standartScale = this.myTrans.localScale;
                hoverScale = standartScale * (1f + HoverKef);
            }
            return myTrans;
        }
    }

    private bool Hover = false;

    Vector3 lastScale = Vector3.zero;
    private void BreakScale()
    {
        // An inactive object cannot start coroutines, so the scale is snapped back at once and
        // HoverExit is cleared here instead of by ScaleOut.
        if (gameObject.active)
        {
            lastScale = cashedTrans.localScale;
            StartCoroutine(ScaleOut());
        }
        else
        {
            cashedTrans.localScale = standartScale;
            HoverExit = false;
        }
    }

    IEnumerator ScaleHover()
    {
        float t = 0;
        float rate = 4f;
        // Stops early when Hover is cleared, leaving the scale to ScaleOut.
        while (t < 1f && Hover)
        {
            t += Time.smoothDeltaTime * rate;
            cashedTrans.localScale = Vector3.Lerp(standartScale, hoverScale, t);
            if (t > 0.99f)
            {
                t = 1f;
                cashedTrans.localScale = hoverScale;
            }
            yield return null;
        }
    }

    IEnumerator ScaleOut()
    {
        float t = 0;
        float rate = 1f / 0.15f;
        while (t < 1f)
        {
            t += Time.smoothDeltaTime * rate;
            cashedTrans.localScale = Vector3.Lerp(lastScale, standartScale, t);
            if (t > 0.99f)
            {
                t = 1f;
                cashedTrans.localScale = standartScale;
            }
            yield return null;           
        }
        HoverExit = false;
    }
}

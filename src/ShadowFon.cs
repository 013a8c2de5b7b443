/*
 * Fades the _Alpha value on its renderer's material instance between startAlpha and maxAlpha when
 * a caller runs Run as a coroutine. toEnd picks the direction and its duration, and endHide turns
 * the renderer and the optional camera off afterwards. An instance with isMain set stores itself
 * in the static current on Start.
 */
using UnityEngine;
using System.Collections;

public class ShadowFon : MonoBehaviour
{
    public float maxAlpha = 1f;

    public float timeToMin = 1.5f;

    public float timeToMax = 1.5f;

    public float startAlpha;

    [SerializeField]
    [HideInInspector]
    private Renderer myRend;

    [SerializeField]
    [HideInInspector]
    private Camera myCam;

    public bool isMain = true;

    public static ShadowFon current;

    private Material myMat;

    private Material curMat
    {
        get
        {
            if (!myMat)
            {
                myMat = this.myRend.material;
            }
            return myMat;
        }
    }
   
    void Start()
    {
        if (isMain)
        {
            current = this;
        }
    }

    private bool Enabled
    {
        set
        {
            myRend.enabled = value;
            if (myCam != null)
            {
                myCam.enabled = value;
            }
           
        }
    }

    public IEnumerator Run(bool toEnd, bool endHide)
    {
        float startValue = toEnd ? startAlpha : maxAlpha;
        float endValue = toEnd ? maxAlpha : startAlpha; 
        float time = toEnd ? timeToMax : timeToMin;  
        float t = 0f;
        // timeToMax 1.5 gives a fade of about 1.5 s; a time of zero or less falls back to a rate
        // of 1, about one second.
        float rate = time > 0 ? 1f / time : 1f;
        float value = startValue;
        // The start value is written before enabling, so the first visible frame already shows it.
        curMat.SetFloat("_Alpha", startValue);
        Enabled = true;
        while (t < 1f)
        {
            t += Time.smoothDeltaTime * rate;
            value = Mathf.Lerp(startValue, endValue, t);           
            curMat.SetFloat("_Alpha", value);
            yield return null;
        }
        curMat.SetFloat("_Alpha", endValue);
        if (endHide)
        {
            Enabled = false;
        }
    }
}

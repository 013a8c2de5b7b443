/*
 * Runs a repeating pulse on this object once Play starts the Effect coroutine. The coroutine waits
 * a random 20 to 40 seconds. It then turns on the renderer, both particle systems and the
 * animation through Show, and lerps localScale through a fixed grow and shrink sequence before
 * hiding and waiting again. StopEffect clears isPlay, resets the GameObject and hides the visuals.
 * The GetLinks editor action fills most serialized references, but leaves myEffectRotate to be set
 * in the inspector.
 */
using UnityEngine;
using System.Collections;

public class Attention : MonoBehaviour
{
    [SerializeField]
    private Transform myTrans;

    [SerializeField]
    private Renderer myRend;

    [SerializeField]
    private ParticleSystem myEffect;

    [SerializeField]
    private ParticleSystem myEffectRotate;

    [SerializeField]
    private Animation myAnim;

    /// <summary>
    /// Falls back to this.transform when the serialized reference is empty, and keeps it for later
    /// reads.
    /// </summary>
    private Transform current
    {
        get 
        {
            if (!myTrans)
            {
                myTrans = this.transform;
            }
            return myTrans;
        }
    }

    public bool isPlay;

    /// <summary>
    /// Full pulse size; multiplied by startSize 0.3 it gives the small size 0.45 on each axis.
    /// </summary>
    private Vector3 startScale = new Vector3(1.5f, 1.5f, 1.5f);

    [ContextMenu("Инициализация объекта")]
    private void GetLinks()
    {
        myTrans = this.transform;
        myRend = transform.FindChild("Box01").renderer;
        myEffect = transform.FindChild("FX_Attention").GetComponent<ParticleSystem>();

        myAnim = this.animation;
        myRend.enabled = false;
        myEffect.playOnAwake = false;
    }


    float minDelayShow = 20f;
    float maxDelayShow = 40f;
    float startSize = 0.3f;
    float timeIteration = 1f;

    private bool Show
    {
        set
        {
            myRend.enabled = value;
            if (value)
            {
                myEffect.Play(true);
                myEffectRotate.Play(true);
                myAnim.Play();
            }
            else
            {
                myEffect.Stop(true);
                myEffectRotate.Stop(true);
                myAnim.Stop();
            }
        }
    }

    IEnumerator Effect()
    {
        yield return new WaitForSeconds(Random.Range(minDelayShow, maxDelayShow));
        // Turns timeIteration seconds into progress per second, so with 1 each lerp below lasts
        // about one second.
        float rate = 1f / timeIteration;
        float t = 0;
        yield return null;
        Vector3 _startScale = startScale * startSize;
        Vector3 _endScale = startScale;
        current.localScale = _startScale;
        int count = 0;
        Show = true;
        while (true)
        {
            count++;
            t = 0;
            while (t < 1f)
            {
                yield return null;
                t += Time.smoothDeltaTime * rate;
                current.localScale = Vector3.Lerp(_startScale, _endScale, t);
            }
            // After the first grow from 0.45 to 1.5, counts 1 to 4 alternate a shrink to 1.05 and
            // a grow back to 1.5. Count 5 sets up a shrink to 0.45. The pass after it hides
            // everything, waits again and restarts from 0.45.
            if (count <= 5)
            {
                if (count % 2 == 1)
                {
                    _startScale = startScale;
                    if (count == 5)
                    {
                        _endScale = _startScale * startSize;
                    }
                    else
                    {
                        _endScale = _startScale * 0.7f;
                    }
                }
                else
                {
                    _startScale = startScale * 0.7f;
                    _endScale = startScale;
                }
            }
            else
            {
                Show = false;
                yield return new WaitForSeconds(Random.Range(minDelayShow, maxDelayShow));
                _startScale = startScale * startSize;
                current.localScale = _startScale;
                _endScale = startScale;
                Show = true;
                count = 0;
            }

        }
    }

    public void StopEffect()
    {
        if (!isPlay)
        {
            return;
        }
        isPlay = false;
        // Turning the GameObject off stops its coroutines, so the Effect loop ends and a later
        // Play starts a fresh one.
        gameObject.active = false;
        gameObject.active = true;
        Show = false;
    }

    public void Play()
    {
        if (isPlay)
        {
            return;
        }
        isPlay = true;
        StartCoroutine(Effect());
    }
}

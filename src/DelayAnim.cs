/*
 * Starts an Animation after a random delay between minTime and maxTima seconds, at a random speed
 * between minSpeed and maxSpeed, so copies of the object fall out of step.
 */
using UnityEngine;
using System.Collections;

public class DelayAnim : MonoBehaviour
{
    public Animation myAnim;

    public string nameStartAnim = "idle";

    public float minTime = 0.25f;

    public float maxTima = 1f;

    public float minSpeed = 0.1f;

    public float maxSpeed = 1f;

    private IEnumerator Delay()
    {
        yield return new WaitForSeconds(Random.Range(minTime, maxTima));
        if (!myAnim)
        {
            myAnim = this.animation;
        }
        if (myAnim)
        {
            // Only the nameStartAnim state gets the speed, while Play() with no argument starts
            // the default clip.
            myAnim[nameStartAnim].speed = Random.Range(minSpeed, maxSpeed);
            myAnim.Play();
        }
        
    }

    void Start()
    {
        StartCoroutine(Delay());
    }
}

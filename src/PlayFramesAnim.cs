/*
 * Plays a looping flipbook from a sprite-sheet grid by moving the _MainTex offset on this
 * renderer's material instance. Start waits delayStart seconds, derives the frame size and delay,
 * and then hands off to Play.
 */
using UnityEngine;
using System.Collections;

public class PlayFramesAnim : MonoBehaviour
{
    private Material myMat;

    public int countWidthFrames = 4;

    public int countHeighFrames = 4;

    Vector2 tiling = new Vector2(0.25f, 0.25f);

    Vector2 startOffset = new Vector2(0f, 0.75f);

    public int speedPerSecond = 20;

    private float delay = 1f;

    private int count = 0;

    public float delayStart = 3f;

    IEnumerator Start()
    {
        yield return new WaitForSeconds(delayStart);
        tiling.x = 1f / countWidthFrames;
        tiling.y = 1f / countHeighFrames;
       
        // 20 frames per second gives 0.05 s per frame.
        delay = 1f / speedPerSecond;
        // Texture offsets count up from the bottom, so the top row starts at 1 minus the frame
        // height, which is 0.75 for a 4 by 4 sheet.
        startOffset.y = 1f - tiling.y;
        count = countWidthFrames * countHeighFrames;
        StartCoroutine(Play());    
    }

    private Material material
    {
        get
        {
            if (!myMat)
            {
                myMat = this.renderer.material;
            }
            return myMat;
        }
    }

    private IEnumerator Play()
    {
        material.SetTextureScale("_MainTex", tiling);
        yield return null;

        while (true)
        {
            int i = 1;
            int t = 1;

            Vector2 bufOffset = startOffset;
            while (i <= count)
            {
                material.SetTextureOffset("_MainTex", bufOffset);
                yield return new WaitForSeconds(delay);
                // t is the column, from 1 to countWidthFrames. After the last column, x returns to
                // the start and y drops one row. A 4 by 4 sheet shows (0, 0.75) to (0.75, 0.75),
                // then (0, 0.5), and repeats after 16 frames.
                if (t < countWidthFrames)
                {
                    t++;
                    bufOffset.x += tiling.x;
                }
                else
                {
                    bufOffset.y -= tiling.y;
                    bufOffset.x = startOffset.x;
                    t = 1;
                }
                i++;
            }
        }
    }
}

/*
 * Shows an averaged frame rate. Update sums timeScale / deltaTime each frame. Once updateInterval
 * seconds have passed, it divides by the frame count, formats the mean and picks a color, which
 * OnGUI keeps drawing until the next update.
 */
using UnityEngine;

public class FPS : MonoBehaviour
{
    public float updateInterval = 0.5f;

    private float accum;

    private int frames;

    private float timeleft;

    private Color myColor = Color.white;

    private string format = string.Empty;

    private void Start()
    {
        timeleft = this.updateInterval;
    }

    private void Draw(string tr, Color rt)
    {
        GUI.color = rt;
        GUI.Label(new Rect(50, 50, 100, 50), tr);
    }

    private void OnGUI()
    {
        Draw(format, myColor);
    }

    private void Update()
    {
        this.timeleft -= Time.deltaTime;
        this.accum += (Time.timeScale / Time.deltaTime);
        this.frames++;
        if ((double)this.timeleft <= 0.0)
        {
            float num = this.accum / this.frames;
            format = string.Format("{0:F2} FPS", num);
            // Yellow strictly between 10 and 30, red below 10, green otherwise, so exactly 10 or
            // 30 shows green. For example, 30 frames summing to 1800 give 60 FPS, which is green.
            if (num < 30f && num > 10f)
            {
                myColor = Color.yellow;
            }
            else if (num < 10f)
            {
                myColor = Color.red;
            }
            else
            {
                myColor = Color.green;
            }
            this.timeleft = this.updateInterval;
            this.accum = 0f;
            this.frames = 0;
        }
    }
}

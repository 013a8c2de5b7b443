/*
 * Debug overlay. Start records every MonoBehaviour on this GameObject, this one included, with a
 * label cut from its ToString text. OnGUI draws a quality-level field plus one toggle per script,
 * and each toggle writes straight to that script's enabled flag.
 */
using UnityEngine;

public class EffectsEnable : MonoBehaviour
{
    string[] sh;
    MonoBehaviour[] scriptState;
    string text1 = string.Empty;

    void Start()
    {
        scriptState = gameObject.GetComponents<MonoBehaviour>();
        sh = new string[scriptState.Length];
        for (int i = 0; i < sh.Length; i++)
        {
            string str = scriptState[i].ToString();             
            // Keeps the ToString text from index 13 up to, but not including, its last character.
            sh[i] = " " + str.Substring(13, str.Length - 14);
        }
    }

    void OnGUI()
    {
        text1 = GUI.TextField(new Rect(100f, 65, 40, 25), text1);
        if (GUI.Button(new Rect(10f, 65,85f, 25), "Set Qulity"))
        {
            if (!string.IsNullOrEmpty(text1))
            {
                int num = -1;
                // If the text is not a number, TryParse leaves num at 0, so level 0 is applied;
                // negative input is ignored.
                int.TryParse(text1, out num);
                if (num > -1)
                {
                    QualitySettings.SetQualityLevel(num, true);
                }
            }
        }

        GUI.color = Color.green;
        for (int i = 0; i < sh.Length; i++)
        {
            scriptState[i].enabled = GUI.Toggle(
                new Rect(10, 100 + (i * 30), 275, 25), scriptState[i].enabled, " " + sh[i]);
        }
    }
}

/*
 * Drives a serialized panel with a process title, a progress slider and an hours:minutes:seconds
 * timer. StartInit resets all three and then sets their first values.
 */
using System;
using UnityEngine;

[Serializable]
public class mInitActionPanel {

    [SerializeField]
    TimeBuild[] myTimeClock;
    [SerializeField]
    UISlider mySliderProgress;
    public bool ShowTimer = true;
    public bool ShowSlider = true;
    [SerializeField]
    UILabel TitleWindow;
    
    public String SetTitle {
        set {
            // A null or empty title falls back to a fixed placeholder.
            TitleWindow.text = String.IsNullOrEmpty(value) ? "Наименование процесса" : value;
        }
    }

    public void StartInit(string title, float currentTime, float currentProgress) {
        SetTitle = title;
        // Clear sets the stored value to -1, so the next SetValue always redraws, even when it
        // writes 0.
        myTimeClock[0].Clear();
        myTimeClock[1].Clear();
        myTimeClock[2].Clear();
        currentTimeBalance = currentTime;
        valueProgress = currentProgress;
    }

    public float valueProgress {
        get { return mySliderProgress.sliderValue; }
        set {
            // Values outside 0..1 are ignored, and the slider keeps its last value.
            if (value >= 0 && value <= 1) mySliderProgress.sliderValue = value;
        }
    }

    public float currentTimeBalance {
        set {            
            // Example: 3725.9 s floors to 3725, which gives 1 h, 2 min and 5 s, shown as 01:02:05.
            // Hours are not wrapped.
            int res = Mathf.FloorToInt(value);            
            myTimeClock[0].SetValue = res / 3600;
            myTimeClock[1].SetValue = (res / 60) % 60;
            myTimeClock[2].SetValue = res % 60;
        }
    }

    [Serializable]
    private class TimeBuild {
        [SerializeField]
        UILabel myTextValue;
        int ValueInt;

        public void Clear() {
            myTextValue.text = "00";
            ValueInt = -1;
        }

        public int SetValue {
            set {
                // Negative values and repeats of the shown value leave the label unchanged. Single
                // digits get a leading zero.
                if (ValueInt != value && value > -1) {
                    ValueInt = value;
                    myTextValue.text = value > 9 ? value.ToString() : "0" + value.ToString();
                }
            }
        }
    }
}

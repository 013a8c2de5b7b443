/*
 * Holds the game settings in statics and runs the options window. updateState snapshots the
 * settings into the temp copies and refreshes the window, and tInput handles the window's buttons.
 * Slider callbacks push volumes to SoundManager live, except just after a refresh. Apply snapshots
 * and then pushes every setting to the managers. isChange reports whether the settings have moved
 * away from the last snapshot.
 */
using UnityEngine;

public class mOptions : MonoBehaviour {
    static mOptions use;
    public static bool isOpenWindow = false;
    [SerializeField]
    UILabel[] localizeTxtinGame;
    [SerializeField]
    UISprite[] toggles;
    [SerializeField]
    UISlider[] sliders;

    bool isLocalize;

    public static float volumeSound = 0.5f;
    public static float volumeMusic = 0.5f;
    public static bool isFullScreen = true;
    public static bool isGameCursor = true;

    /// <summary>
    /// Snapshot that isChange compares against. The -1 volumes make isChange true before the first
    /// snapshot is taken.
    /// </summary>
    static float tempVolumeSound = -1;
    static float tempVolumeMusic = -1;
    static bool tempGameCursor;
    static bool tempFullScreen;

    float blockedTime = 0;

    void Localize() {
        localizeTxtinGame[1].text = LangXML.Label(76, "Ok");
        localizeTxtinGame[2].text = LangXML.Label(75, "Игровой курсор");
        localizeTxtinGame[3].text = LangXML.Label(74, "Во весь экран");
        localizeTxtinGame[5].text = LangXML.Label(72, "Звуки");
        localizeTxtinGame[4].text = LangXML.Label(73, "Музыка");
        localizeTxtinGame[6].text = LangXML.Label(71, "Громкость");
        localizeTxtinGame[7].text = LangXML.Label(70, "Настройки");
    }

    public static void Apply() {
        // Taken first, so a later isChange compares against the values just applied.
        SaveTempValues();
        Manager.ApplyFullScreen(isFullScreen);        
        ApplyGameCursor();
        SoundManager.Volume(volumeMusic, false);
        SoundManager.Volume(volumeSound, true);
    }

    public static void SaveTempValues() {
        tempVolumeSound = volumeSound;
        tempVolumeMusic = volumeMusic;
        tempGameCursor = isGameCursor;
        tempFullScreen = isFullScreen;
    }

    public static bool isChange {
        get {            
            // A volume counts as changed only when it moves by more than 0.02: 0.50 against 0.51
            // is unchanged, while 0.50 against 0.53 is changed.
            bool result = Mathf.Abs(volumeSound - tempVolumeSound) > 0.02f || Mathf.Abs(volumeMusic - tempVolumeMusic) > 0.02f
                            || tempGameCursor != isGameCursor || tempFullScreen != isFullScreen;
            // A true reading also re-snapshots, so an immediate second read returns false.
            if (result) {                
                tempVolumeSound = volumeSound;
                tempVolumeMusic = volumeMusic;
                tempGameCursor = isGameCursor;
                tempFullScreen = isFullScreen;                
            }
            return result;
        }
    }

    public static void ApplyGameCursor() {
        mControl.cursorOnShowGUI = isGameCursor;
        // Turning the game cursor on hides the system cursor, and turning it off shows it.
        Screen.showCursor = !isGameCursor;
    }

    public static int tInput {
        set {
            if (value == 0) {
                sWin.enabledMenuOptions = false;

            } else if (value == 1) {
                // In battle, option 1 opens dialog 5 instead of going to the main menu. Either
                // way, the options window then closes.
                if (Battle.Starting)
                    sWin.enabledDialogPanel(5);
                else Manager.MainMenu = true;
                sWin.enabledMenuOptions = false;

            } else if (value == 2) {
                bool newVal = !isFullScreen;
                Manager.ApplyFullScreen(newVal);
                // The toggle sprite is updated only while a window is open: the in-game one
                // through use, the main-menu one through Manager.MainMenuGUI.
                if (isOpenWindow) {
                    if (!Manager.isMainMenu) {
                        if (use != null)
                            use.toggles[0].enabled = newVal;
                    } else {
                        if (Manager.MainMenuGUI != null)
                            Manager.MainMenuGUI.togglesOptions[0].enabled = newVal;
                    }
                }
            } else if (value == 3) {
                // Flips the setting, updates the toggle if an instance exists and applies the
                // change immediately.
                isGameCursor = !isGameCursor;

                if (use != null) {
                    use.toggles[1].enabled = isGameCursor;
                }
                ApplyGameCursor();
            }
        }
    }

    public static bool updateState {
        // Any assigned value triggers the refresh, and use must already be set.
        set {            
            SaveTempValues();            
            use._updateState = true;
            isOpenWindow = true;
        }
    }

    bool _updateState {
        set {            
            if (!isLocalize) {
                isLocalize = true;
                Localize();
            }
            localizeTxtinGame[0].text = Battle.Starting ? LangXML.Label(62, "Выход из боевки") : LangXML.Label(43, "Главное меню");
            toggles[0].enabled = isFullScreen;
            toggles[1].enabled = isGameCursor;

            // Callbacks that arrive within 0.35 s of real time, including any raised by the slider
            // writes below, are ignored. realtimeSinceStartup does not depend on time scale.
            blockedTime = Time.realtimeSinceStartup + 0.35f;
            sliders[0].sliderValue = volumeSound;
            sliders[1].sliderValue = volumeMusic;
        }
    }

    void OnSliderMusicChange(float value) {
        if (Time.realtimeSinceStartup < blockedTime) return;
        SoundManager.Volume(value, false);
    }

    void OnSliderSoundChange(float value) {
        if (Time.realtimeSinceStartup < blockedTime) return;
        SoundManager.Volume(value, true);
    }

    public void StartInit() {
        use = this;
    }
}

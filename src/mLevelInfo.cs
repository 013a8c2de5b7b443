/*
 * Shows a level summary with the level number, up to three stars and the rank title, and adds the
 * earned stars to mSkills.CountStar. updateInfo forwards to the instance set by StartInit. The
 * first call localizes the captions and rank names. indexCurrentRank keeps the highest rank
 * reached, so a promotion is rewarded only once.
 */
using UnityEngine;

public class mLevelInfo : MonoBehaviour {
    static mLevelInfo use;
    bool isLocalize;    
    static string[] Ranks = new string[] { "Новичек", "Младшенький", "Средний", "Старший", "Управляющий", "Командир" };  
    static string newranktitle  = string.Empty;
    static string currentranktitle = string.Empty;
    public static int indexCurrentRank = 0;

    [SerializeField]
    UILabel[] localizeTxt = new UILabel[6];
    [SerializeField]
    UISprite[] iconStars = new UISprite[3];

    int countStar {
        set {
            // Example: value 2 enables stars 0 and 1 and disables star 2.
            for (int i = 0; i < value; i++) {
                iconStars[i].enabled = true;
            }
            if (value < 3) {                
                for (int i = value; i < 3; i++) {
                    iconStars[i].enabled = false;
                }
            }
        }
    }    
    
    public void StartInit() {
        use = this;
    }

    void Localize() {        
        localizeTxt[0].text = LangXML.Label(32);
        localizeTxt[1].text = LangXML.Label(33);
        localizeTxt[2].text = LangXML.Label(34);        

        newranktitle = LangXML.Label(35);
        currentranktitle = LangXML.Label(42);
        localizeTxt[3].text = currentranktitle;
        Ranks[0] = LangXML.Label(686);
        // Fills Ranks[1] to Ranks[4] from labels 37 to 40; Ranks[5] keeps its built-in text.
        for (int i = 1; i < 5; i++) {
            Ranks[i] = LangXML.Label(36 + i);
        }
        localizeTxt[4].text = Ranks[0];
        localizeTxt[5].text = LangXML.Label(41);
        localizeTxt[6].text = "2";
    }

    public static string txtCurrentRank {
        get { return Ranks[indexCurrentRank]; }
    }

    public static void updateInfo(int level, int star, int rank) {
        use._updateInfo(level, star, rank);
    }

    void _updateInfo(int level, int star, int rank) {        
        if (!isLocalize) {
            isLocalize = true;
            Localize();
        }
        localizeTxt[6].text = level.ToString();        
        countStar = star;

        // Added on every call, so repeating a call for the same result counts its stars again.
        mSkills.CountStar += star;

        // Example: with stored rank 1, a call with rank 4 and 3 stars adds 3 + 2 + 2 = 7 to
        // CountStar.
        if (rank > indexCurrentRank) {
            indexCurrentRank = rank;
            localizeTxt[3].text = newranktitle;
            mSkills.CountStar += 2;
            if (rank == 4) {
                mSkills.CountStar += 2;
                localizeTxt[7].text = LangXML.Label(131);
            } else {
                localizeTxt[7].text = LangXML.Label(130);
            }
            localizeTxt[7].enabled = true;
        } else {
            localizeTxt[7].enabled = false;
            localizeTxt[3].text = currentranktitle;
        }
        // rank must be a valid index into Ranks.
        localizeTxt[4].text = Ranks[rank];
    }
}

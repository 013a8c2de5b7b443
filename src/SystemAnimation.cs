/*
 * A registry of sprite-sheet animations grouped into named storyboards, each a ControlAnimation
 * holding a texture and a list of InfoOneAnim entries. Indexes are one-based, with 0 meaning
 * "None". listAllAnim and listAllLocalAnim build name lists with "None" at position 0, and
 * returnAnimation turns a chosen pair back into an entry by subtracting one from each index.
 * InfoOneAnim stores frame count, start index, row width, offset and tiling, and reports itself
 * empty when it has no frames or zero tiling.
 */
using UnityEngine;

public class SystemAnimation : MonoBehaviour
{
    public static SystemAnimation use;
    [HideInInspector]
    public InfoOneAnim[] myAnimS;
    public ControlAnimation[] arrayAnimation = new ControlAnimation[1];

    void Awake()
    {

    }


    /// <summary>
    /// For example, glIndex 2 and locIndex 3 return arrayAnimation[1].infoAnim[2]; an index out of
    /// range at either level gives null.
    /// </summary>
    public InfoOneAnim returnAnimation(int glIndex, int locIndex)
    {
        // glIndex is checked from both sides, so 0 or below returns null.
        if (locIndex > 0 && glIndex > 0 && glIndex - 1 < arrayAnimation.Length && locIndex - 1 < arrayAnimation[glIndex - 1].infoAnim.Length)
            return arrayAnimation[glIndex - 1].infoAnim[locIndex - 1];

        return null;
    }

    public string[] listAllAnim
    {
        get
        {
            // The extra first slot holds "None", so storyboard i sits at position i + 1, matching
            // the glIndex that returnAnimation expects.
            string[] t = new string[arrayAnimation.Length + 1];
            t[0] = "None";

            for (int i = 1; i < t.Length; i++)
            {
                t[i] = arrayAnimation[i - 1].storyboard;
            }

            return t;
        }
    }

    /// <summary>
    /// index is a one-based storyboard position as in listAllAnim. The returned names keep "None"
    /// at 0, so clip k appears at position k + 1.
    /// </summary>
    public string[] listAllLocalAnim(int index)
    {
        string[] t = null;
        int countAnim = arrayAnimation[index - 1].infoAnim.Length;
        t = new string[countAnim + 1];
        t[0] = "None";
        for (int i = 0; i < countAnim; i++)
        {
            t[i + 1] = arrayAnimation[index - 1].infoAnim[i].nameAnim;
        }

        return t;
    }
}


[System.Serializable]
public class ControlAnimation
{
    public string storyboard = "MyName";
    public Texture2D myTexAnim;
    public int countAnimation;
    public int countHeight;
    public float PixelWidth;
    public float PixelHeight;

    public InfoOneAnim[] infoAnim;


    public ControlAnimation()
    {
    }
}

[System.Serializable]
public class InfoOneAnim
{
    public string nameAnim;
    public int countLength;
    public int startIndex;
    public int countWidthRow;
    [HideInInspector]
    public myOffset startOffset;
    [HideInInspector]
    public myTiling infoTiling;
    [HideInInspector]
    public int IndType = -1;

    /// <summary>
    /// This constructor sets 16 frames per animation and per row with zero tiling, so a new entry
    /// reports isEmpty until its tiling is set.
    /// </summary>
    public InfoOneAnim(string name)
    {
        countLength = 16;
        countWidthRow = 16;
        nameAnim = name;
        startIndex = 0;
        startOffset = new myOffset(0, 0);
        infoTiling = new myTiling(0, 0);
    }

    public InfoOneAnim()
    {
       
    }


    public bool isEmpty
    {
        get
        {
            // An entry counts as filled only when countLength is positive and both tiling
            // components are non-zero.
            if (countLength > 0 && infoTiling.x_ != 0 && infoTiling.y_ != 0)
                return false;
            else
                return true;
        }
    }

    public void toEmpty()
    {
        // Clears the counts, name and start index but leaves offset and tiling untouched; with
        // countLength 0, isEmpty then reports true.
        countLength = 0; nameAnim = string.Empty; startIndex=0; countWidthRow = 0;
    }

    public void DebugInfo()
    {
        Debug.Log("Name " + nameAnim + " Length " + countLength + " Index " + startIndex + " countRow " + countWidthRow + " X= " + startOffset.x_ + " Y= " + startOffset.y_);
    }
}

[System.Serializable]
public class myTiling
{
    public float x_;
    public float y_;
    public myTiling(float x, float y) { x_ = x; y_ = y; }
}

[System.Serializable]
public class myOffset
{
    public float x_;
    public float y_;
    public myOffset(float x, float y) { x_ = x; y_ = y; }
}

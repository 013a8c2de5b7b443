/*
 * Provides coroutines, started elsewhere, that pulse a transform's scale or a label's color out
 * and back, with each leg taking half of time. Before running, breakEffect uses the transform as a
 * busy flag. For RotateX or PositionLocalZ, if the local X angle or local Z position already
 * exceeds valueBorder, the coroutine exits. Otherwise it sets that value 0.1 above the border, so
 * a second call on the same transform is skipped while one runs. On finishing, the value is set
 * back to exactly the border. Other enum members skip this check.
 */
using System.Collections;
using UnityEngine;

public class ieEffects
{
	// блокировка анимации при определённом условии
	public enum repeatStopped
	{
		ScaleX = 0,PositionLocalX = 1,RotateX = 2,PositionX = 9,
			ScaleY = 3,PositionLocalY = 4,RotateY = 5,PositionY = 10,
			ScaleZ = 6,PositionLocalZ = 7,RotateZ = 8,PositionZ = 11
    }

    public static IEnumerator blinkScale(Transform trans, float time, float value, repeatStopped breakTypeRepeat, float valueBorder)
    {
        if (breakEffect(trans, true, breakTypeRepeat, valueBorder) || Manager.LightQulity)
            yield break;

        Vector3 StarValue = trans.localScale;
        // value is a fraction, so 0.2 grows the scale to 120%.
        Vector3 EndValue = StarValue * (1.0f + value);

        time *= 0.5f;
        float t = 0f;
        // A time of zero or less falls back to rate 1, giving legs of about one second.
        float rate = (time > 0f) ? 1f / time : 1f;
        bool back = true;
        while (true)
        {
            while (t < 1f)
            {
                yield return null;
                t += rate * Time.smoothDeltaTime;
                // Lerp clamps t, so an overshoot on the last frame still lands on EndValue.
                trans.localScale = Vector3.Lerp(StarValue, EndValue, t);
            }

            if (back)
            {
                back = false;
                // The second leg runs from the reached scale back to the original one.
                EndValue = StarValue;
                StarValue = trans.localScale;
                t = 0f;
            }
            else
            {
                break;
            }
        }

        // After the return leg EndValue holds the original scale, so this puts the object back
        // where it started.
        trans.localScale = EndValue;

        // Тестовое решении (не обязательно должно быть)
        breakEffect(trans, false, breakTypeRepeat, valueBorder);
        yield return null;
    }
    public static IEnumerator blinkColor(UILabel label, float time, Color toColor, repeatStopped breakTypeRepeat, float valueBorder)
    {
        // The label's cached transform serves as the busy flag, so color and scale pulses on the
        // same transform block each other.
        if (breakEffect(label.cachedTransform, true, breakTypeRepeat, valueBorder) || Manager.LightQulity)
            yield break;

        Color StarValue = label.color;
        Color EndValue = toColor;

        time *= 0.5f;
        float t = 0f;
        float rate = (time > 0f) ? 1f / time : 1f;
        bool back = true;
        while (true)
        {
            while (t < 1f)
            {
                yield return null;
                t += rate * Time.smoothDeltaTime;
                label.color = Color.Lerp(StarValue, EndValue, t);
            }

            if (back)
            {
                back = false;
                // The return leg goes from the reached color back to the label's original color.
                EndValue = StarValue;
                StarValue = label.color;
                t = 0f;
            }
            else
            {
                break;
            }
        }

        label.color = EndValue;

        // Тестовое решении (не обязательно должно быть)
        breakEffect(label.cachedTransform, false, breakTypeRepeat, valueBorder);
        yield return null;
    }

    // Если return true, then exit this Coroutine, Else Coroutine has been continued
    static bool breakEffect(Transform trans, bool start, repeatStopped breakRepeat, float valueBreak)
    {
        switch (breakRepeat)
        {
            case repeatStopped.RotateX :
                Vector3 euAng = trans.localEulerAngles;
                // A value above the border means another effect holds the flag, and the caller
                // must exit.
                if (start && (euAng.x > valueBreak))
                {
                    return true;
                }
                else
                {
                    // Example with border 0: the start call sets 0.1, a second start call sees 0.1
                    // > 0 and is refused, and the finish call writes 0 to release the flag.
                    euAng.x = start ? (valueBreak + 0.1f) : valueBreak;
                    trans.localEulerAngles = euAng;
                }

                break;
            case repeatStopped.PositionLocalZ :
                Vector3 pos = trans.localPosition;
                if (start && (pos.z > valueBreak))
                {
                    return true;
                }
                else
                {
                    // The same flag scheme as RotateX, using the local Z position instead of the
                    // angle.
                    pos.z = start ? (valueBreak + 0.1f) : valueBreak;
                    trans.localPosition = pos;
                }

                break;
        }

        return false;
    }
}

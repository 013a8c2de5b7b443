/*
 * Fades the listener level kept in SmoothSound.Listener. PlayEffectFadeOut fades to silence, turns
 * SoundManager off for one frame and back on, reapplies it, fades back in and then clears isCheck.
 */
using UnityEngine;
using System.Collections;

public class smToggle : MonoBehaviour {
	public static bool isCheck = false;	
	public void ListenerFadeOut(float time) {
		StartCoroutine(PlayEffectFadeOut(time));
	}
	public void ListenerFadeOut(bool fadeOut, float time) {
		StartCoroutine(FadeOut(fadeOut, time));
	}
	private IEnumerator PlayEffectFadeOut(float time) {
		yield return StartCoroutine(FadeOut(true, time)); // fadeOut = true
		SoundManager.Active = false;
		yield return null;
		SoundManager.Active = true;
		SoundManager.Apply();
		yield return StartCoroutine(FadeOut(false, time));
		isCheck = false;
	}
	private IEnumerator FadeOut(bool fadeOut, float time) {
		float t = 0.0f;
		float rate = 1.0f / time;

		// Fading out starts from the current level, while fading in always goes from 0 to 1; pause
		// is lifted first so the change is heard.
		float startValue = fadeOut ? SmoothSound.Listener : 0;
		float endValue = fadeOut ? 0 : 1;

		SmoothSound.Listener = startValue; AudioListener.pause = false;
		
		while (t < 1.0f) {
			yield return null;
			t += Time.smoothDeltaTime * rate;
			SmoothSound.Listener = Mathf.Lerp(startValue, endValue, t);
		}
		
		SmoothSound.Listener = endValue;
		
		yield break;
	}  
}

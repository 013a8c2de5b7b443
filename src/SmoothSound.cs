/*
 * Curves a linear 0..1 slider value by raising it to the power log base 4 of 10, about 1.66, when
 * setting a volume on an AudioSource or the AudioListener. Reading a volume back uses the
 * reciprocal exponent to undo the curve.
 */
using UnityEngine;

public static class SmoothSound
{
	struct Exponents
	{
		public static float set = Mathf.Log(10.0F, 4.0F);
		public static float get = 1.0F/set;
	}
	
	public static float Value(float _value)
	{
		return Mathf.Pow(Mathf.Clamp01(_value), Exponents.set);		
	}
	
	public static float SetVolume(this AudioSource audioSource,float value)
	{
        // Example: 0.5 becomes 0.5^1.66, about 0.32, and GetVolume turns 0.32 back into about 0.5.
        float output = (value > 0) ? Mathf.Pow(Mathf.Clamp01(value), Exponents.set) : 0;
		audioSource.volume = output;
		
		return output;
	}
	public static float GetVolume(this AudioSource audioSource)
	{
        float output = (audioSource.volume > 0) ? Mathf.Pow(audioSource.volume, Exponents.get) : 0;
		return output;
	}
	
	public static float Listener
	{
		get
		{
			return Mathf.Pow(AudioListener.volume,Exponents.get);
		}
		
		set
		{
			AudioListener.volume = Mathf.Pow(Mathf.Clamp01(value),Exponents.set);
		}
	}
}

/*
 * Set resolves a group and name through infoAnimations, puts that sheet's texture and tiling on
 * this renderer's material, and restarts from frame 0. Update then shows one frame per delay by
 * moving the texture offset, and at the end of the frames it either bounces (pingpong), wraps
 * (loop) or stops. The speed factor kef is stored and reapplied on every Set, so a slowed object
 * stays slowed across animation changes. TimeStop pauses and resumes, while Stop only halts, and
 * playback restarts only through Set.
 */
using UnityEngine;

/// <summary>
/// Plays a sprite-sheet animation of infoAnimations on this renderer. A "Right" animation missing
/// from the sheet plays its "Left" one mirrored.
/// </summary>
public class mPlayAnim : MonoBehaviour {
	Transform myTrans;
	Renderer _rend;
	infoAnimations.InfoOneAnimation anim;
	infoAnimations.Frame[] frames;
	string nameCurrent = "";
	int frame, step;
	/// <summary>
	/// kef -1 means the animation's own delay; nextTime 0 lets the first Update show frame 0 at
	/// once.
	/// </summary>
	float kef = -1f, delay, nextTime;
	bool play, pause;

	public Transform current{ get{ if(!myTrans) myTrans = transform; return myTrans; } }
	public Renderer myRend{ get{ if(!_rend) _rend = renderer; return _rend; } }
	public string isCurrentName{ get{ return nameCurrent; } }
	public bool isPlay{ get{ return play; } }
	/// <summary>
	/// Assigning false has no effect.
	/// </summary>
	public bool Stop{ set{ if(value) play = false; } }
	public bool TimeStop{ set{ pause = value; } }

	public void Set(Monsters monster, animationMonster name){
		Set(monster.ToString(), name.ToString());
	}

	public void Set(string group, string name){
		bool mirror = false;
		int[] id = infoAnimations.InfoGetIndex(group, name);
		// Example: a missing "walkRight" falls back to "walkLeft" and is flipped on x.
		if(id == null && name.Contains("Right")){
			id = infoAnimations.InfoGetIndex(group, name.Replace("Right", "Left"));
			mirror = true;
		}
		if(id == null) return;
		Vector3 s = current.localScale;
		// Abs sets the sign outright, so repeated calls never toggle the flip and the scale's size
		// is kept.
		s.x = mirror ? -Mathf.Abs(s.x) : Mathf.Abs(s.x);
		current.localScale = s;
		anim = infoAnimations.Get(id[0], id[1], id[2]);
		frames = anim.frames;
		// Renderer.material gives this renderer its own material copy, so the change does not
		// reach other objects using that material.
		Material m = myRend.material;
		m.mainTexture = infoAnimations.GetTexture(id[0]);
		m.SetTextureScale("_MainTex", anim.Tiling);
		nameCurrent = name;
		frame = 0;
		step = 1;
		nextTime = 0f;
		// An animation with no frames is set up but never plays.
		play = frames != null && frames.Length > 0;
		// Reapplies the stored kef to the new animation's delay.
		changeSpeed(kef);
	}

	/// <summary>
	/// kef 0..1 slows the animation down by that share; -1 restores its own speed.
	/// </summary>
	public void changeSpeed(float value){
		kef = value;
		if(anim != null) delay = kef < 0f ? anim.delay : anim.changedelay(kef);
	}

	void Update(){
		if(!play || pause || Time.time < nextTime) return;
		// Driven by Time.time, so at most one frame advances per Update, however long the gap was.
		nextTime = Time.time + delay;
		myRend.material.SetTextureOffset("_MainTex", frames[frame].Offset);
		frame += step;
		if(frame >= 0 && frame < frames.Length) return;
		// Example with 3 frames: 0,1,2, then frame 3 flips step and steps back to 1, giving
		// 0,1,2,1,0,1,2 with no repeated ends; a single-frame pingpong falls through to the loop
		// test.
		if(anim.pingpong && frames.Length > 1){
			step = -step;
			frame += 2 * step;
		}else if(anim.loop) frame = 0;
		else play = false;
	}
}

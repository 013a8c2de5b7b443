using System;
using System.Reflection;
using UnityEngine;
using static TestWorld;
using Xunit;

public class SoundTests : IDisposable
{
	readonly Action restore = MenuTests.Keep();
	public void Dispose() { restore(); }

	const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

	// One block of the SoundsManager prefab's list: a name, a source type and named clips.
	static object Block(string name, SoundManager.typeAudioSource type, params AudioClip[] clips)
	{
		Type t = typeof(SoundManager).GetNestedType("InfoBlockPlayAudio", BindingFlags.NonPublic);
		Type c = t.GetNestedType("mAudioClip");
		Array list = Array.CreateInstance(c, clips.Length);
		for (int i = 0; i < clips.Length; i++)
		{
			object e = Activator.CreateInstance(c);
			Set(e, "clip", clips[i]);
			Set(e, "name", clips[i].name);
			list.SetValue(e, i);
		}
		object b = Activator.CreateInstance(t);
		Set(b, "name", name);
		Set(b, "typeAudioSource", type);
		Set(b, "listAudioClip", list);
		return b;
	}

	internal static AudioSource[] Sounds(out AudioClip menu, out AudioClip game, out AudioClip click)
	{
		GameObject g = new GameObject("SoundsManager");
		g.active = false;
		SoundManager manager = g.AddComponent<SoundManager>();
		AudioSource[] sources = new AudioSource[4];
		for (int i = 0; i < 4; i++)
			sources[i] = new GameObject("Source" + i).AddComponent<AudioSource>();
		menu = new AudioClip { name = "MainMenu", length = 30 };
		game = new AudioClip { name = "Game", length = 30 };
		click = new AudioClip { name = "ClickButton", length = 0.3f };
		Type t = typeof(SoundManager).GetNestedType("InfoBlockPlayAudio", BindingFlags.NonPublic);
		Array blocks = Array.CreateInstance(t, 3);
		blocks.SetValue(Block("MainMenu", SoundManager.typeAudioSource.Musik, menu), 0);
		blocks.SetValue(Block("Game", SoundManager.typeAudioSource.Musik, game), 1);
		blocks.SetValue(Block("GUISounds", SoundManager.typeAudioSource.GUI, click), 2);
		Set(manager, "listAudioSources", sources);
		Set(manager, "listInfoPlayedAudio", blocks);
		Set(manager, "toggle", g.AddComponent<smToggle>());
		g.active = true;
		EngineDriver.Frame();
		return sources;
	}

	// Menu music starts with the manager; a switch to the game track replaces it for good; clicks overlap on extra GUI sources at the sound volume.
	[Fact]
	public void MusicSwitchesAndClicksOverlapAtSoundVolume()
	{
		EngineDriver.Reset();
		mOptions.volumeSound = 0.5f;
		AudioSource[] s = Sounds(out AudioClip menu, out AudioClip game, out AudioClip click);
		AudioSource music = s[(int)SoundManager.typeAudioSource.Musik];
		Assert.True(music.clip == menu && music.isPlaying);

		SoundManager.Active = false;
		SoundManager.Active = true;
		SoundManager.Play("Game");
		EngineDriver.Frames(2000);
		Assert.True(music.clip == game && music.isPlaying);

		SoundManager.PlayOneShot("GUISounds", "ClickButton");
		SoundManager.PlayOneShot("GUISounds", "ClickButton");
		AudioSource second = GameObject.Find("collectorSourcesGUI").GetComponent<AudioSource>();
		Assert.True(s[0].isPlaying && second.isPlaying && second.clip == click);
		SoundManager.Volume(0.25f, true);
		Assert.Equal(SmoothSound.Value(0.25f), second.volume);
		Assert.Equal(SmoothSound.Value(0.25f), s[(int)SoundManager.typeAudioSource.Sounds].volume);
	}

	// A quieter one-shot (an enemy's, at volumeKef) does not leave its pooled source quiet for the next full-volume sound.
	[Fact]
	public void QuietOneShotDoesNotStayQuiet()
	{
		EngineDriver.Reset();
		mOptions.volumeSound = 0.5f;
		AudioSource sounds = Sounds(out _, out _, out AudioClip clip)[(int)SoundManager.typeAudioSource.Sounds];
		SoundManager.PlayOneShot(SoundManager.typeAudioSource.Sounds, clip, UnitEnemy.volumeKef);
		Assert.Equal(SmoothSound.Value(0.5f * UnitEnemy.volumeKef), sounds.volume);
		EngineDriver.Frames(20);
		SoundManager.PlayOneShot(SoundManager.typeAudioSource.Sounds, clip);
		Assert.Equal(SmoothSound.Value(0.5f), sounds.volume);
	}
}

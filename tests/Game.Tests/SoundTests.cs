using System;
using UnityEngine;
using static TestWorld;
using Xunit;

public class SoundTests : IDisposable
{
	readonly Action restore = MenuTests.Keep();
	public void Dispose() { restore(); }

	static AudioSource[] Sources(string field = "listAudioSources") { return Get<AudioSource[]>(Get<SoundManager>(typeof(SoundManager), "use"), field); }

	// At boot the menu music plays at the music volume; the menu's clicks play ClickButton on the GUI source, overlapping on extra
	// GUI sources, all at the sound volume.
	[Fact]
	public void MenuMusicPlaysAndClicksOverlapAtSoundVolume()
	{
		Boot();
		AudioSource[] s = Sources();
		AudioSource music = s[(int)SoundManager.typeAudioSource.Musik];
		Assert.True(music.isPlaying && music.clip.name == "MainMenu");
		Assert.Equal(SmoothSound.Value(mOptions.volumeMusic), music.volume);

		ClickMenu("btn_EntName");
		ClickMenu("btn_EntName");
		AudioSource gui = s[(int)SoundManager.typeAudioSource.GUI], second = Sources("additionalSourceGUISounds")[0];
		Assert.True(gui.isPlaying && gui.clip.name == "ClickButton" && second.isPlaying && second.clip.name == "ClickButton");
		Get<UISlider>(Manager.MainMenuGUI, "sliderSound").sliderValue = 0.25f;
		Assert.Equal(SmoothSound.Value(0.25f), second.volume);
		Assert.Equal(SmoothSound.Value(0.25f), gui.volume);
	}

	// A quieter one-shot (an enemy's, at volumeKef) does not leave its pooled source quiet for the next full-volume sound.
	[Fact]
	public void QuietOneShotDoesNotStayQuiet()
	{
		Boot();
		AudioSource sounds = Sources()[(int)SoundManager.typeAudioSource.Sounds];
		AudioClip clip = new AudioClip { length = 0.3f }; // an enemy's clip: the enemy prefab's content
		SoundManager.PlayOneShot(SoundManager.typeAudioSource.Sounds, clip, UnitEnemy.volumeKef);
		Assert.Equal(SmoothSound.Value(mOptions.volumeSound * UnitEnemy.volumeKef), sounds.volume);
		EngineDriver.Frames(20);
		SoundManager.PlayOneShot(SoundManager.typeAudioSource.Sounds, clip);
		Assert.Equal(SmoothSound.Value(mOptions.volumeSound), sounds.volume);
	}
}

using UnityEngine;
using Xunit;

public class NguiTests
{
	// The main menu's music slider reaches the menu's OnSliderMusicChange by name, which sets the music volume.
	[Fact]
	public void MenuMusicSliderSetsMusicVolume()
	{
		EngineDriver.Reset();
		GameObject sounds = new GameObject("SoundsManager");
		sounds.active = false;
		SoundManager manager = sounds.AddComponent<SoundManager>();
		AudioSource[] sources = new AudioSource[4];
		for (int i = 0; i < 4; i++)
			sources[i] = new GameObject("Source" + i).AddComponent<AudioSource>();
		TestWorld.Set(manager, "listAudioSources", sources);
		sounds.active = true;
		EngineDriver.Frame();

		GameObject menu = new GameObject("MainMenu_GUI");
		menu.AddComponent<ScrMainMenu_GUI>();
		UISlider slider = new GameObject("SliderMusik").AddComponent<UISlider>();
		slider.eventReceiver = menu;
		slider.functionName = "OnSliderMusicChange";
		slider.sliderValue = 0.25f;

		Assert.Equal(0.25f, mOptions.volumeMusic);
		Assert.Equal(SmoothSound.Value(0.25f), sources[(int)SoundManager.typeAudioSource.Musik].volume, 4);
	}
}

using UnityEngine;
using Xunit;
using static TestWorld;

public class NguiTests
{
	// The main menu's music slider reaches the menu's OnSliderMusicChange by name, which sets the music volume.
	[Fact]
	public void MenuMusicSliderSetsMusicVolume()
	{
		Boot();
		Get<UISlider>(Manager.MainMenuGUI, "sliderMusik").sliderValue = 0.25f;

		Assert.Equal(0.25f, mOptions.volumeMusic);
		AudioSource[] sources = Get<AudioSource[]>(Get<SoundManager>(typeof(SoundManager), "use"), "listAudioSources");
		Assert.Equal(SmoothSound.Value(0.25f), sources[(int)SoundManager.typeAudioSource.Musik].volume, 4);
	}
}

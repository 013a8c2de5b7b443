using System;
using System.IO;
using UnityEngine;
using Xunit;
using MySaveData;
using static TestWorld;

public class SaveTests
{
	// Quitting in the game saves the profile; the next start loads it back; the same file changed outside the game is reported as
	// damaged by the menu and loads defaults.
	[Fact]
	public void ProfileSavesAndLoadsAndAnOutsideEditIsCorrupt()
	{
		Play();
		ClickGui("Ac_0");
		ClickGui("Dp_3");
		EngineDriver.Frames(20);
		ClickGui("Op_2");
		Get<UISlider[]>(Window<mOptions>(15), "sliders")[0].sliderValue = 0.25f;
		ClickGui("Op_0");
		Player.Money = 777;
		mCollections.GetArtefact(mCollections.typeArtefactId.C1_1);
		Application.Quit();
		EngineDriver.Frame();
		string path = DataGame.PathFile("Ann");
		Assert.Contains("Resources:777,", File.ReadAllText(path));

		Boot(Application.dataPath);
		Assert.False(mOptions.isFullScreen);
		Assert.Equal(0.25f, mOptions.volumeSound, 3);

		File.SetAttributes(path, FileAttributes.Normal);
		File.AppendAllText(path, "Gold:99999\n");
		File.SetLastWriteTime(path, new DateTime(2020, 1, 1, 10, 12, 5));
		Boot(Application.dataPath);
		Assert.Equal(ScrMainMenu_GUI.eWindow.Attention, ScrMainMenu_GUI.curWindow);
		Assert.False(Player.isCorrectLoadData);
		Assert.True(mOptions.isFullScreen);
		Assert.Equal(0.5f, mOptions.volumeSound);
	}

	// In the game a change arms the save: the profile is written 5 s later, while the game runs.
	[Fact]
	public void AChangeInTheGameIsSavedFiveSecondsLater()
	{
		Play();
		EngineDriver.DeltaTime = 0.1f;
		Assert.True(EngineDriver.RunUntil(() => !Player.isWaitingSave, 60));
		Player.Money = 777;
		string path = DataGame.PathFile("Ann");
		EngineDriver.Frames(49);
		Assert.DoesNotContain("Resources:777,", File.ReadAllText(path));
		EngineDriver.Frames(3);
		Assert.Contains("Resources:777,", File.ReadAllText(path));
	}
}

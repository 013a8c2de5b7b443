using System;
using System.IO;
using UnityEngine;
using Xunit;
using MySaveData;

public class SaveTests : IDisposable
{
	readonly Action restore = MenuTests.Keep();
	public void Dispose() { restore(); }

	// A profile saved by the game loads back; the same file changed outside the game is reported as damaged by the menu and loads defaults.
	[Fact]
	public void ProfileSavesAndLoadsAndAnOutsideEditIsCorrupt()
	{
		MenuTests.Begin("Ann");
		mOptions.isFullScreen = false;
		mOptions.volumeSound = 0.25f;
		mOptions.volumeMusic = 0.8f;
		Player.Save();
		mOptions.volumeSound = mOptions.volumeMusic = 1;
		Player.Update();
		Assert.True(Player.isCorrectLoadData);
		Assert.False(mOptions.isFullScreen);
		Assert.Equal(0.25f, mOptions.volumeSound, 3);
		Assert.Equal(0.8f, mOptions.volumeMusic, 3);

		string path = DataGame.PathFile("Ann");
		File.SetAttributes(path, FileAttributes.Normal);
		File.AppendAllText(path, "Gold:99999\n");
		File.SetLastWriteTime(path, new DateTime(2020, 1, 1, 10, 12, 5));
		MenuTests.Menu().FirstInitialization();
		Assert.Equal(ScrMainMenu_GUI.eWindow.Attention, ScrMainMenu_GUI.curWindow);
		Assert.False(Player.isCorrectLoadData);
		Assert.True(mOptions.isFullScreen);
		Assert.Equal(0.5f, mOptions.volumeSound);
	}
}

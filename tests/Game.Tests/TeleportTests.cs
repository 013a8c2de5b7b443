using UnityEngine;
using Xunit;

public class TeleportTests : System.IDisposable
{
	public void Dispose() { WindowWorld.End(); }

	// The teleport window (slot 13) with 12 cells 84 apart; its slider reports to it.
	static mTeleport Teleport()
	{
		GameObject window = WindowWorld.Window(13);
		window.AddComponent<UIButton>();
		window.AddComponent<UIButtonScale>();
		mTeleport teleport = window.AddComponent<mTeleport>();
		teleport.cells = new mCellTeleport[12];
		for (int i = 0; i < 12; i++)
		{
			teleport.cells[i] = WindowWorld.Add<mCellTeleport>(new GameObject("Cell_" + i), 4);
			teleport.cells[i].transform.localPosition = new Vector3(0, -84 * i, 0);
			TestWorld.Set(teleport.cells[i], "posStart", teleport.cells[i].transform.localPosition);
		}
		WindowWorld.Fill(teleport, window.transform, 3, ("localizeTxtSDragon", 10));
		UISprite[] dragons = (UISprite[])WindowWorld.Get(teleport, "iconDragons");
		foreach (UISprite d in dragons) d.gameObject.AddComponent<BoxCollider>();
		teleport.StartInit();
		((UISlider)WindowWorld.Get(teleport, "slider")).eventReceiver = window;
		return teleport;
	}

	[Fact]
	public void TeleportPicksBattleDragonAndDifficultyAndStartsHardOnlyWithEnoughStars()
	{
		WindowWorld.Begin();
		GameObject cam = new GameObject("Camera");
		msCamera.world = cam.AddComponent<Camera>();
		msCamera.transfromWorld = cam.transform;
		mFinishBattle.Stars = new int[18];
		mFinishBattle.Stars[1] = 1;
		WindowWorld.Skills();
		mSkills.isDiscoveredBoulder = true;
		mTeleport teleport = Teleport();
		GameObject window = teleport.gameObject;
		UISprite[] dragons = (UISprite[])WindowWorld.Get(teleport, "iconDragons");
		mTeleport.maxOpenLevel = 3;
		Battle battle = new GameObject("Battle2").AddComponent<Battle>();
		battle.enabled = false;
		battle.gameObject.active = false;
		infoBattle info = new GameObject("DataControl").AddComponent<infoBattle>();
		TestWorld.Set(info, "battles", new[] { null, battle });
		TestWorld.Set(typeof(infoBattle), "use", info);
		TestWorld.Set(typeof(infoBattle), "battleSettings", new Battle.infoSettings[0]);

		sWin.enabledTeleport = true;
		Assert.True(((Collider)WindowWorld.Get(teleport.cells[2], "buttonCol")).enabled);
		Assert.False(((Collider)WindowWorld.Get(teleport.cells[3], "buttonCol")).enabled);
		mTeleport.tInput = 1;
		Assert.False(window.active);
		Assert.True(WindowWorld.Window(14).active);
		Assert.False(dragons[1].collider.enabled);
		Assert.True(dragons[2].collider.enabled);
		Assert.EndsWith("V[-]", ((UILabel[])WindowWorld.Get(teleport, "localizeTxtSDragon"))[2].text);

		mTeleport.tInput = 22;
		mTeleport.tInput = 32;
		mTeleport.tInput = 40;
		Assert.True(WindowWorld.Window(14).active);
		Assert.False(Battle.Starting);
		mSkills.CountStar = 7;
		mTeleport.tInput = 40;
		Assert.False(WindowWorld.Window(14).active);
		Assert.True(Battle.Starting && battle.gameObject.active);
		Assert.Equal(2, mTeleport.selectBattleIndex);
		Assert.Equal(2, mTeleport.selectDragonIndex);
		Assert.Equal(2, mTeleport.selectLevelIndex);
		Battle.Starting = false;
		mSkills.isDiscoveredBoulder = false;
	}

	[Fact]
	public void WheelScrollsLongLevelListOneRowAtATime()
	{
		WindowWorld.Begin();
		mTeleport teleport = Teleport();
		mTeleport.maxOpenLevel = 8;
		mFinishBattle.Stars = new int[18];
		sWin.enabledTeleport = true;
		EngineDriver.Frames(15);
		EngineDriver.SetAxis("Mouse ScrollWheel", -1);
		EngineDriver.Frame();
		EngineDriver.SetAxis("Mouse ScrollWheel", 0);
		Assert.Equal(0f, teleport.cells[1].Y);
		Assert.Equal(-336f, teleport.cells[5].Y);
		Assert.Equal(584f, teleport.cells[0].Y);
		Assert.Equal(-920f, teleport.cells[6].Y);
	}
}

/*
 * Checks the editor-side builders that read settings XML. The shop and kitchen grids are laid out
 * in rows of 199-unit steps from (-323, 188), and the shop's are split into pages. Battle waves
 * are parsed from a per-level file, and map points copy their marker positions and then link
 * selected pairs both ways.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;
using Xunit;

public class EditorToolTests
{
	[Fact]
	public void ShopGridIsBuiltFromItsXmlInPagesOfRows()
	{
		string data = TestWorld.Begin();
		BootScene.Open();
		Settings settings = new GameObject("Settings").AddComponent<Settings>();
		mShop shop = new GameObject("Shop").AddComponent<mShop>();
		TestWorld.Set(settings, "mControlShop", shop);
		settings.InitEditor();
		// With the test shop XML written, UpdateShop yields a single cell at the first slot of
		// Page1.
		mXMLInfoSettings.TesShopXML();
		settings.UpdateShop();
		Assert.Single(shop.cells);
		Assert.Equal(shop.transform.Find("Page1"), shop.cells[0].transform.parent);
		Assert.Equal(new Vector3(-323, 188, 1), shop.cells[0].transform.localPosition);

		var layout = new mXMLInfoSettings.InfoWindowGUIShop { cells = new mXMLInfoSettings.CellInfoShop[10] };
		for (int i = 0; i < 10; i++) layout.cells[i] = new mXMLInfoSettings.CellInfoShop { Name = "Cell" + i };
		// A row width of 3 with a height of 0 puts three cells per page, so ten cells give pages
		// of 3, 3, 3 and 1.
		layout.infoWindow.MaxCellWidth = 3;
		layout.infoWindow.MaxCellHeigth = 0;
		using (TextWriter w = File.CreateText(data + "/Prefabs/_EditorUse/XML/ShopSettings.xml"))
			new XmlSerializer(layout.GetType()).Serialize(w, layout);
		settings.UpdateShop();
		Assert.Equal(10, shop.cells.Length);
		Assert.Equal(new[] { "Page1", "Page2", "Page3", "Page4" }, shop.transform.Cast<Transform>().Select(t => t.name).ToArray());
		Assert.Equal(new[] { 3, 3, 3, 1 }, shop.transform.Cast<Transform>().Select(t => t.childCount).ToArray());
		// The third cell is two steps of 199 to the right of the first, in the same row.
		Assert.Equal(new Vector3(-323 + 2 * 199, 188, 1), shop.cells[2].transform.localPosition);
		Assert.Equal(shop.transform.Find("Page4"), shop.cells[9].transform.parent);
		// The fourth page is placed at x 4500.
		Assert.Equal(new Vector3(4500, 0, 0), shop.cells[9].transform.parent.localPosition);
	}

	[Fact]
	public void KitchenGridSkipsUnknownResourcesWithoutAHole()
	{
		string data = TestWorld.Begin();
		Directory.CreateDirectory(data + "/Resources/XML");
		Directory.CreateDirectory(data + "/Prefabs/_EditorUse/XML");
		File.Copy(EngineDriver.ResourcesPath + "/XML/InfoResources.xml", data + "/Resources/XML/InfoResources.xml");
		File.WriteAllText(data + "/Prefabs/_EditorUse/XML/KitchenSettings.xml",
			"<Склад><Информация_о_ячейках><string>Apples</string><string>Nope</string><string>Gold</string></Информация_о_ячейках></Склад>");
		Settings settings = new GameObject("Settings").AddComponent<Settings>();
		mKitchen kitchen = new GameObject("Kitchen").AddComponent<mKitchen>();
		TestWorld.Set(settings, "mControlKitchen", kitchen);
		mCellKitchen cell = EngineDriver.NewPrefab("CellsGUI/cellKitchen", "cellKitchen").AddComponent<mCellKitchen>();
		BootScene.Fill(cell, cell.gameObject, 1);
		TestWorld.Set(settings, "cloneCellKitchen", cell);
		settings.UpdateKitchen();
		Assert.Equal(3, kitchen.kitchenCells.Length);
		Assert.Null(kitchen.kitchenCells[1]);
		Assert.Equal(new Vector3(-323, 188, 1), kitchen.kitchenCells[0].transform.localPosition);
		// Gold takes the next position after Apples, so the skipped name leaves no gap in the
		// grid.
		Assert.Equal(new Vector3(-323 + 199, 188, 1), kitchen.kitchenCells[2].transform.localPosition);
	}

	[Fact]
	public void WavesAreReadFromTheBattlesXml()
	{
		string data = TestWorld.Begin();
		GameObject level = new GameObject("Battle3");
		level.active = false;
		Battle battle = level.AddComponent<Battle>();
		Directory.CreateDirectory(data + "/Resources/XML");
		// The file name comes from the level object's name, here Battle3.
		File.WriteAllText(data + "/Resources/XML/Battle3_infoWaveEnemy.xml",
			"<infoInstantEnemy Номер_волны=\"3\" Циклично_запускать_волны=\"true\"><Описание_волн>" +
			"<infoWaveEnemy Задержка_перед_стартом_волны=\"5\"><Список_монстров><Monsters>Baloon</Monsters><Monsters>AcidCrab</Monsters></Список_монстров></infoWaveEnemy>" +
			"<infoWaveEnemy Время_между_инстантами_монстров=\"1.5\"><Список_монстров /></infoWaveEnemy>" +
			"</Описание_волн></infoInstantEnemy>");
		// LoadInfFromXML is not public, so it is called through reflection with TestWorld.All.
		typeof(Battle).GetMethod("LoadInfFromXML", TestWorld.All).Invoke(battle, null);
		Battle.infoInstantEnemy waves = battle.wavesenemy;
		Assert.True(waves.repeat);
		Assert.Equal(3, waves.number);
		Assert.Equal(new[] { Monsters.Baloon, Monsters.AcidCrab }, waves.listwave[0].list);
		Assert.Equal(5f, waves.listwave[0].delay);
		// The first wave gives no interval attribute, and 2 is the value it gets.
		Assert.Equal(2f, waves.listwave[0].timebetweeninstant);
		Assert.Equal(1.5f, waves.listwave[1].timebetweeninstant);
		level.name = "Battle4";
		typeof(Battle).GetMethod("LoadInfFromXML", TestWorld.All).Invoke(battle, null);
		// With the level renamed Battle4 there is no file, and a reload keeps the same waves
		// object.
		Assert.Same(waves, battle.wavesenemy);
	}

	[Fact]
	public void MapPointsTakeTheirMarkersPositionsAndSelectedPairsLink()
	{
		TestWorld.Begin();
		MotionMap map = new GameObject("Map").AddComponent<MotionMap>();
		map.listPoint = new InfoPointMap[3];
		PointMotionMap[] marks = new PointMotionMap[3];
		for (int i = 0; i < 3; i++)
		{
			map.listPoint[i] = new InfoPointMap();
			GameObject marker = new GameObject("" + i);
			marker.transform.parent = map.transform;
			// Marker i sits at (i, 0, 2i), so point 2 should read (2, 0, 4).
			marker.transform.position = new Vector3(i, 0, 2 * i);
			marks[i] = new GameObject("Point" + i).AddComponent<PointMotionMap>();
		}
		map.StartInit(false);
		typeof(MotionMap).GetMethod("GetTransformPoints", TestWorld.All).Invoke(map, null);
		typeof(MotionMap).GetMethod("UpdatePos", TestWorld.All).Invoke(map, null);
		Assert.Equal(new Vector3(2, 0, 4), map.listPoint[2].pos);
		// Once their positions are copied, the markers are gone from the map.
		Assert.Equal(0, map.transform.childCount);

		MotionMap.SetNewPoint = marks[0];
		// A single selected point is not a pair, so Connect refuses.
		Assert.False(map.Connect());
		MotionMap.SetNewPoint = marks[1];
		Assert.True(MotionMap.correctSelected && map.Connect());
		Assert.Equal(new[] { marks[1] }, marks[0].neighbors);
		// Connecting adds each point to the other's neighbour list.
		Assert.Equal(new[] { marks[0] }, marks[1].neighbors);
		MotionMap.SetNewPoint = marks[2];
		Assert.Equal(0.35f, marks[0].transform.localScale.x);
		// The newly selected point is drawn at 0.7 and the older one shrinks back to 0.35.
		Assert.Equal(0.7f, marks[2].transform.localScale.x);
		MotionMap.SetNewPoint = marks[2];
		Assert.Same(marks[1], MotionMap.currentSelect);
		// Selecting the same point again drops it, which leaves marks[1] current and no last
		// selection.
		Assert.Null(MotionMap.lastSelect);
	}
}

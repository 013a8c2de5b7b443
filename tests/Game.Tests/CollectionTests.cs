/*
 * Drives one collection from its first artefact to completion. GetArtefact both grants an artefact
 * and returns its collection, and the collection window built from that state dims the missing
 * icons. Completing the collection raises its bonus, counts an award and survives a save round
 * trip.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static TestWorld;

public class CollectionTests
{
	[Fact]
	public void FourthArtefactCompletesTheCollectionItsWindowAndSaveShow()
	{
		Play();
		ClickGui("Ac_0");
		for (int i = 0; i < 3; i++)
			Assert.Equal(mCollections.typeId.C1, mCollections.GetArtefact(mCollections.typeArtefactId.C1_1 + i));
		// Granting C1_1 a second time returns none, so a duplicate adds nothing.
		Assert.Equal(mCollections.typeId.none, mCollections.GetArtefact(mCollections.typeArtefactId.C1_1));
		Assert.False(mCollections.isGetCollection(mCollections.typeId.C1));
		Assert.Equal(1f, mCollections.kefAdd(mCollections.typeId.C1));
		// While the collection is incomplete, kefAdd stays 1, but the three artefacts held already
		// give 1.3.
		Assert.Equal(1.3f, mCollections.kefAddArtefacts(mCollections.typeId.C1), 4);

		ClickGui("Dp_5");
		Assert.True(sWin.isActivePanel(21));
		mCellCollection cell = Window<mCollections>(21).cells[0];
		// Found icons are fully opaque, and the missing fourth is drawn at 0.35 alpha.
		Assert.Equal(new[] { 1f, 1f, 1f, 0.35f }, Get<UISprite[]>(cell, "icons").Select(s => s.alpha));
		// The mouse over the fourth artefact's icon (its hover script and collider are prefab content) shows its text, not yet found.
		Camera gui = Get<Camera>(sWin.use, "cGui");
		GameObject icon = new GameObject("c4") { layer = BootScene.GuiLayer };
		icon.AddComponent<BoxCollider>();
		icon.AddComponent<OnHoverArtefactId>().cell = cell;
		icon.GetComponent<OnHoverArtefactId>().index = 3;
		// The icon sits five units ahead of the GUI camera, so the mouse at the screen centre
		// lands on it.
		icon.transform.position = gui.transform.position + gui.transform.forward * 5f;
		EngineDriver.SetMousePosition(new Vector3(Screen.width / 2, Screen.height / 2, 0));
		EngineDriver.Frame();
		UILabel text = Get<UILabel[]>(cell, "localizeLabel")[2];
		Assert.Equal("Shard.A bright shard.", text.text);
		Assert.Equal(cColors.incorrect, text.color);
		icon.active = false;
		ClickGui("Cl_21");
		Assert.False(sWin.isActivePanel(21));

		// The fourth artefact completes C1, which raises kefAdd to 1.5 and counts one on award
		// cell 10.
		mCollections.GetArtefact(mCollections.typeArtefactId.C1_4);
		Assert.True(mCollections.isGetCollection(mCollections.typeId.C1));
		Assert.Equal(1.5f, mCollections.kefAdd(mCollections.typeId.C1));
		Assert.Equal(1, Window<mAwards>(22).cells[10].currentAmount);

		string save = mCollections.Save;
		Assert.StartsWith("1,1,1,1,0,", save);
		// An all-zero array clears every flag, and applying the split save text restores the
		// completion.
		mCollections.ApplySave = new int[56];
		Assert.False(mCollections.isGetCollection(mCollections.typeId.C1));
		mCollections.ApplySave = save.Split(',').Select(int.Parse).ToArray();
		Assert.True(mCollections.isGetCollection(mCollections.typeId.C1));
	}
}

using System.Linq;
using UnityEngine;
using Xunit;

public class CollectionTests : System.IDisposable
{
	public void Dispose() { WindowWorld.End(); }

	[Fact]
	public void FourthArtefactCompletesTheCollectionItsWindowAndSaveShow()
	{
		WindowWorld.Begin("", "Leaf#A leaf");
		WindowWorld.Skills();
		mAwards awards = WindowWorld.Awards();
		mCollections collections = WindowWorld.Collections();
		mCollections.ApplySave = new int[56];

		for (int i = 0; i < 3; i++)
			Assert.Equal(mCollections.typeId.C1, mCollections.GetArtefact(mCollections.typeArtefactId.C1_1 + i));
		Assert.Equal(mCollections.typeId.none, mCollections.GetArtefact(mCollections.typeArtefactId.C1_1));
		Assert.False(mCollections.isGetCollection(mCollections.typeId.C1));
		Assert.Equal(1f, mCollections.kefAdd(mCollections.typeId.C1));
		Assert.Equal(1.3f, mCollections.kefAddArtefacts(mCollections.typeId.C1), 4);

		sWin.enabledCollections = true;
		Assert.True(WindowWorld.Window(21).active);
		UISprite[] icons = (UISprite[])WindowWorld.Get(collections.cells[0], "icons");
		Assert.Equal(new[] { 1f, 1f, 1f, 0.35f }, icons.Select(s => s.alpha));
		sWin.DisablePanel(21);

		mCollections.GetArtefact(mCollections.typeArtefactId.C1_4);
		Assert.True(mCollections.isGetCollection(mCollections.typeId.C1));
		Assert.Equal(1.5f, mCollections.kefAdd(mCollections.typeId.C1));
		Assert.Equal(1, awards.cells[10].currentAmount);

		string save = mCollections.Save;
		Assert.StartsWith("1,1,1,1,0,", save);
		mCollections.ApplySave = new int[56];
		Assert.False(mCollections.isGetCollection(mCollections.typeId.C1));
		mCollections.ApplySave = save.Split(',').Select(int.Parse).ToArray();
		Assert.True(mCollections.isGetCollection(mCollections.typeId.C1));
		mCollections.ApplySave = new int[56];
	}
}

/*
 * Drives the ambient effects frame by frame. The test adds clouds by hand and checks their drift,
 * their return at the far edge and how they follow the camera. A stone carries ping-pong motion, a
 * spin and a 2×2 frame sheet, and each is checked against time. A sprite-sheet entry is registered
 * for "Orc" and played through mPlayAnim.
 */
using UnityEngine;
using Xunit;

public class AmbientTests
{
	/// <summary>
	/// Speed 5 with no heap. The filter and six meshes are set by reflection, and a test that wants
	/// a heap raises createHeap itself.
	/// </summary>
	static Cloud NewCloud(Vector3 pos)
	{
		GameObject g = new GameObject("Cloud");
		g.transform.position = pos;
		g.AddComponent<Renderer>();
		Cloud c = g.AddComponent<Cloud>();
		c.myTrans = g.transform;
		c.Speed = 5;
		c.createHeap = 0;
		TestWorld.Set(c, "filter", g.AddComponent<MeshFilter>());
		TestWorld.Set(c, "change", new[] { new Mesh(), new Mesh(), new Mesh(), new Mesh(), new Mesh(), new Mesh() });
		return c;
	}

	// The island scene's clouds are missing: the test adds two; the one that comes back brings a heap of the host's pieces.
	[Fact]
	public void CloudsDriftComeBackAtTheFarEdgeWithAHeapAndFollowTheCamera()
	{
		TestWorld.Play();
		Clouds3d.lstTCloudes.Clear();
		Transform cam = new GameObject("Camera").transform;
		TestWorld.Set(new GameObject("Clouds").AddComponent<Clouds3d>(), "tCam", cam);
		Cloud cloud = NewCloud(new Vector3(-45, 0, 0));
		cloud.createHeap = 100;
		Cloud gone = NewCloud(new Vector3(-45, 0, 0));
		EngineDriver.Frame();
		Transform t = cloud.myTrans;
		// After the first frame the cloud sits between 5 and 7 units below its start height of 0.
		Assert.InRange(t.position.y, -7f, -5f);
		Assert.Equal(2, Clouds3d.lstTCloudes.Count);

		Object.Destroy(gone.gameObject);
		EngineDriver.Frame();
		float z = t.position.z;
		cam.position = new Vector3(0, 0, 1);
		EngineDriver.Frame();
		// Moving the camera 1 along z moves the cloud 0.2 / BrameroScale along z, to three
		// decimals.
		Assert.Equal(0.2f / cloud.BrameroScale, t.position.z - z, 3);
		// The destroyed cloud has left the shared list, so one entry remains.
		Assert.Single(Clouds3d.lstTCloudes);

		float last = t.position.x;
		// A jump of more than 50 along x in a single frame is the cloud coming back at the far
		// edge.
		Assert.True(EngineDriver.RunUntil(() => { bool back = t.position.x > last + 50; last = t.position.x; return back; }, 600));
		// The expression projects the position onto the (1, 0, -1) diagonal. The returned cloud
		// lies 0 to 55 along it.
		Assert.InRange((t.position.x - t.position.z) * 0.7071f, 0f, 55f);
		Assert.NotNull(t.Find("AddCloud(Clone)"));
		last = t.position.x;
		EngineDriver.Frame();
		// After the return the cloud drifts toward lower x again.
		Assert.True(t.position.x < last);
	}

	[Fact]
	public void PingPongRotateAndFramesStepTheirValues()
	{
		TestWorld.Begin();
		GameObject g = new GameObject("Stone");
		g.transform.localPosition = new Vector3(0, 2, 0);
		efPingPong ping = g.AddComponent<efPingPong>();
		efRotate turn = g.AddComponent<efRotate>();
		turn.speed = 90;
		g.AddComponent<Renderer>();
		PlayFramesAnim frames = g.AddComponent<PlayFramesAnim>();
		frames.countWidthFrames = 2;
		frames.countHeighFrames = 2;
		frames.speedPerSecond = 10;
		frames.delayStart = 0;

		EngineDriver.Frames(50);
		// At 90 degrees a second, a turn of 90 after 50 frames means those frames took one second.
		Assert.Equal(90f, g.transform.localEulerAngles.y, 1);
		// Starting from y = 2, the stone reaches -8 at about 3 s and climbs back to 2 at about 6
		// s.
		Assert.True(EngineDriver.RunUntil(() => g.transform.localPosition.y < -7.99f, 200));
		Assert.InRange(Time.time, 3f, 3.1f);
		Assert.True(EngineDriver.RunUntil(() => g.transform.localPosition.y > 1.99f, 200));
		Assert.InRange(Time.time, 6f, 6.2f);

		Material m = g.renderer.material;
		Vector2[] seen = new Vector2[4];
		for (int i = 0; i < 4; i++)
		{
			seen[i] = m.GetTextureOffset("_MainTex");
			EngineDriver.Frames(5);
		}
		// Four samples taken 5 frames apart are all different offsets. With a 2×2 sheet, each one
		// lies in the quarter that runs from 0 to 0.5 on both axes.
		Assert.Equal(4, new System.Collections.Generic.HashSet<Vector2>(seen).Count);
		Assert.All(seen, v => Assert.True(v.x >= 0 && v.x <= 0.5f && v.y >= 0 && v.y <= 0.5f));
	}

	[Fact]
	public void SheetAnimationPlaysItsShownFramesBackAndForthAndMirrorsRightFromLeft()
	{
		TestWorld.Begin();
		infoAnimations sheet = new GameObject("DataControl").AddComponent<infoAnimations>();
		infoAnimations.Frame[] frames = new infoAnimations.Frame[4];
		// Offsets step by 0.25 along x, and frame 1, at 0.25, is hidden.
		for (int i = 0; i < 4; i++) frames[i] = new infoAnimations.Frame { Offset = new Vector2(i * 0.25f, 0), Hide = i == 1 };
		infoAnimations.InfoOneAnimation left = new infoAnimations.InfoOneAnimation { name = "MovedLeft", typePlaying = infoAnimations.TypePlaying.PingPong, playAllFrame = false, countAllFrame = 4, playFramesInSecond = 10, listFrame = frames };
		Texture2D texture = new Texture2D(64, 64);
		TestWorld.Set(sheet, "listAnimations", new[] { new infoAnimations.specificationAnimations { myTexAnim = texture, listEntityAnim = new[] {
			new infoAnimations.infoEntityAnimation { name = "Orc", countAnimations = 1, listAnim = new[] { left } } } } });
		sheet.StartInit();
		GameObject orc = new GameObject("Orc");
		orc.AddComponent<Renderer>();
		mPlayAnim play = orc.AddComponent<mPlayAnim>();

		// Only "MovedLeft" is registered. "MovedRight" plays it mirrored, which shows as a local x
		// scale of -1.
		play.Set("Orc", "MovedRight");
		Assert.Equal(-1f, orc.transform.localScale.x);
		Assert.Same(texture, orc.renderer.material.mainTexture);
		System.Collections.Generic.List<float> seen = new System.Collections.Generic.List<float>();
		for (int i = 0; i < 60; i++)
		{
			EngineDriver.Frame();
			float x = orc.renderer.material.GetTextureOffset("_MainTex").x;
			if (seen.Count == 0 || seen[seen.Count - 1] != x) seen.Add(x);
		}
		// Ping-pong runs over the shown frames 0, 0.5 and 0.75 and back, never stopping at the
		// hidden 0.25, and no frame is repeated at the turn.
		Assert.Equal(new[] { 0f, 0.5f, 0.75f, 0.5f, 0f, 0.5f }, seen.GetRange(0, 6));
		// An animation name with no entry gives null.
		Assert.Null(infoAnimations.InfoGetIndex("Orc", "Die"));
	}
}

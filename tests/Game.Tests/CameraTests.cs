using UnityEngine;
using Xunit;

public class CameraTests
{
	// In the game with the story read: the boot scene's world camera back at its start (the mouse rested in the corner and
	// scrolled it to the bounds), the mouse mid-screen.
	static Transform WorldCamera()
	{
		TestWorld.Play();
		TestWorld.ReadStory();
		EngineDriver.SetScreen(1000, 1000);
		EngineDriver.SetMousePosition(new Vector3(500, 500, 0));
		msCamera.transfromWorld.position = new Vector3(-15.36436f, 17.5f, -16.73651f);
		EngineDriver.Frames(30); // the smoothed frame time settles at 0.02 s
		return msCamera.transfromWorld;
	}

	[Fact]
	public void DragMovesTheCameraAndInertiaCarriesItOnThenStops()
	{
		Transform cam = WorldCamera();
		Vector3 start = cam.position;
		EngineDriver.PressMouse(0);
		EngineDriver.SetAxis("Mouse X", 0.5f);
		EngineDriver.Frames(5);
		Assert.InRange(start.x - cam.position.x, 3.9f, 5.1f);
		Assert.Equal(start.z, cam.position.z, 3);
		float x = cam.position.x;
		EngineDriver.SetAxis("Mouse X", 0);
		EngineDriver.ReleaseMouse(0);
		EngineDriver.Frames(2);
		Assert.True(cam.position.x < x - 0.01f);
		EngineDriver.Frames(300);
		x = cam.position.x;
		EngineDriver.Frames(10);
		Assert.Equal(x, cam.position.x);
		Assert.Equal(17.5f, cam.position.y);
	}

	[Fact]
	public void CameraFliesToEachQueuedPointInTurn()
	{
		Transform cam = WorldCamera();
		DragCamera.MoveToPoint = new Vector3(-10, 17.5f, -20);
		DragCamera.MoveToPoint = new Vector3(-12, 19.5f, -14);
		Assert.True(EngineDriver.RunUntil(() => (cam.position - new Vector3(-10, 17.5f, -20)).sqrMagnitude < 0.02f, 500));
		EngineDriver.Frames(50);
		Assert.True((cam.position - new Vector3(-10, 17.5f, -20)).sqrMagnitude < 0.02f);
		Assert.True(EngineDriver.RunUntil(() => (cam.position - new Vector3(-10, 17.5f, -12)).sqrMagnitude < 0.02f, 500));
	}

	[Fact]
	public void EdgeScrollsUnlessAWindowIsShownAndAStaleFlagClearsItself()
	{
		Transform cam = WorldCamera();
		float x = cam.position.x;
		EngineDriver.SetMousePosition(new Vector3(10, 500, 0));
		EngineDriver.Frames(10);
		Assert.Equal(x - 3f, cam.position.x, 3);
		sWin.ActivatedPanel(7);
		x = cam.position.x;
		EngineDriver.Frames(150);
		Assert.Equal(x, cam.position.x);
		sWin.DisablePanel(7);
		EngineDriver.Frame();
		Assert.True(cam.position.x < x);
		DragCamera.ShowWindow = true;
		x = cam.position.x;
		EngineDriver.Frames(10);
		Assert.Equal(x, cam.position.x);
		Assert.True(EngineDriver.RunUntil(() => cam.position.x < x, 101));
	}

	// The sail to islands 11 and 12: the camera flies to the harbour, the world stops, the islands glide in, the plane becomes the
	// background. Then the last teleport comes down. Each voyage frees the world when it ends.
	[Fact]
	public void VoyagesSailInIslandsElevenAndTwelveAndBringDownTheLastTeleportThenFreeTheWorld()
	{
		TestWorld.Play();
		Transform cam = msCamera.transfromWorld;
		EngineDriver.DeltaTime = 0.1f;
		// The opening story, read to its end as the player clicks through it.
		Assert.True(EngineDriver.RunUntil(() => { mStory.NextMessage(); return !sWin.isActivePanel(23); }, 300));
		GameObject toTravel = IslandWorld.data.ToTravel;
		Island[] isles = new Island[2];
		for (int i = 0; i < 2; i++)
		{
			isles[i] = IslandWorldTests.Isle(11 + i);
			isles[i].startPos = new Vector3(20 + i, 0, 5);
		}
		DragCamera.GoToTravel();
		Assert.True(EngineDriver.RunUntil(() => sWin.Stopped, 300));
		Assert.True((cam.position - new Vector3(-6.48f, 17.5f, -17.935f)).sqrMagnitude < 0.02f);
		Assert.Equal(new Vector3(27.087f, 0, -8.976f), isles[0].transform.position);
		Assert.True(EngineDriver.RunUntil(() => !sWin.Stopped, 200));
		Assert.False(DragCamera.Stopped);
		Assert.Equal(new Vector3(21, 0, 5), isles[1].transform.position);
		Assert.False(toTravel);
		Assert.True(isles[0].isWaitingConnected && !isles[1].isWaitingConnected);
		Assert.NotNull(cam.Find("PlaneFinishTravel(Clone)"));

		sWin.DisablePanel(25); // the award for the voyage, closed as its close button does
		DragCamera.CreateFinishTeleport();
		Assert.True(EngineDriver.RunUntil(() => sWin.Stopped, 300));
		Assert.True(EngineDriver.RunUntil(() => !sWin.Stopped, 200));
		Assert.False(DragCamera.Stopped);
		Assert.True(GameObject.Find("teleportLastWorldMap(Clone)").collider.enabled);
	}
}

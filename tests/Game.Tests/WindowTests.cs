using System.Runtime.Loader;
using UnityEngine;
using Xunit;

public class WindowTests
{
	// A second copy of the game (its own load of Game.dll, with its own statics) asks while this one runs.
	[Fact]
	public void SecondStartIsNotFirst()
	{
		EngineDriver.Reset();
		Assert.True(msWindow.isFirstRunning);
		var second = new AssemblyLoadContext("second", true).LoadFromAssemblyPath(typeof(msWindow).Assembly.Location);
		Assert.False((bool)second.GetType("msWindow").GetProperty("isFirstRunning").GetValue(null));
	}
}

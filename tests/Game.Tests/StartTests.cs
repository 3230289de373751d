using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void Splash_asks_for_the_intro_scene_after_three_seconds()
	{
		new GameObject("Splash").AddComponent<LoadIntroScene>();
		Engine.Run(2.9f);
		Assert.NotEqual("intro", Application.loadedLevelName);
		Engine.Run(0.2f);
		Assert.Equal("intro", Application.loadedLevelName);
	}
}

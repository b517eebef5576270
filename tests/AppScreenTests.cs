// The app's screens, run from the player as a user runs them (jobs 1-10).
using UnityEngine.Headless;
using Xunit;

public class AppScreenTests
{
	[Fact]
	public void TapOnTitleGoesThroughLoadingToMainMenu()
	{
		Host.Start().Do("press OnLoadingPage", "wait 2.5");
		Assert.Equal("MainMenu", Engine.ActiveScene);
		Assert.Empty(Engine.Errors);
	}
}

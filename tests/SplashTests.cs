/*
 * Plays the start-up splash scenes with minimal builders and checks the timing of automatic and
 * click-driven moves toward the main menu. The assembly attribute makes the whole assembly's tests
 * run one at a time.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SplashTests
{
	/// <summary>
	/// Adds the MIREREL or TEAMSPLASH component only for those scene names; other scenes are left
	/// empty.
	/// </summary>
	static void Build(string scene)
	{
		if (scene == "sn_InstitutionSplash") new GameObject("Splash").AddComponent<MIREREL>();
		if (scene == "TeamSplash") new GameObject("Splash").AddComponent<TEAMSPLASH>();
	}

	/// <summary>
	/// The cursor is hidden after one step, and the first splash switches between 5.9 and 6.1 s. A
	/// click at 0.3 s is ignored, but one after 0.5 s loads the menu.
	/// </summary>
	[Fact]
	public void SplashScreensLeadToTheMenu()
	{
		Engine.Start(Scenes.List, Build);
		Engine.Step();
		Assert.False(Screen.showCursor);
		Engine.Run(5.9f);
		Assert.Equal("sn_InstitutionSplash", Application.loadedLevelName);
		Engine.Run(0.2f);
		Assert.Equal("TeamSplash", Application.loadedLevelName);

		Engine.Click();
		Engine.Run(0.3f);
		Assert.Equal("TeamSplash", Application.loadedLevelName);
		Engine.Run(0.2f);
		Engine.Click();
		Assert.Equal("sn_MainMenu", Application.loadedLevelName);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void UntouchedTeamSplashLoadsTheMenuAtAboutFiveAndAHalfSeconds()
	{
		Engine.Start(Scenes.List, Build, "TeamSplash");
		Engine.Run(5.4f);
		Assert.Equal("TeamSplash", Application.loadedLevelName);
		Engine.Run(0.2f);
		Assert.Equal("sn_MainMenu", Application.loadedLevelName);
	}
}

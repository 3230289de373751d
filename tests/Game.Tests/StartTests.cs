/*
 * Checks the start-up path: a splash object waits about three seconds and then loads the intro
 * scene. The intro controller then goes on to MainUI and sets the fresh-start flag from the saved
 * tutorial flag. Finally, MainUI's background picks a random registered sprite when it wakes. Each
 * step is driven by advancing the engine clock, and the result is read from the loaded level name
 * and from static save state.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void Splash_asks_for_the_intro_scene_after_three_seconds()
	{
		new GameObject("Splash").AddComponent<LoadIntroScene>();
		// 2.9 seconds is just short of the three-second wait, so the intro must not be loaded yet.
		// The extra 0.2 brings the total to 3.1 and crosses it.
		Engine.Run(2.9f);
		Assert.NotEqual("intro", Application.loadedLevelName);
		Engine.Run(0.2f);
		Assert.Equal("intro", Application.loadedLevelName);
	}
}

public class IntroTests : GameTest
{
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void Intro_goes_on_to_MainUI_with_the_fresh_start_flag_from_what_is_saved(bool tutorialFinished)
	{
		// Only the true case saves the tutorial flag. In the false case it stays absent, so the
		// player should count as a fresh start.
		if (tutorialFinished) VelnodexCloud.SetInt("WelcomeTutorialFinished", 1);
		// Plants a marker entry so that the assertion below can tell whether the backup table was
		// begun anew or kept.
		VelnodexCloudDataSaveRestoreManager.dataTable_Int["earlier"] = 1;
		var backgrounds = new Sprite[20];
		// Registers BG1 to BG19 under those resource names and keeps each sprite in the array, so
		// the chosen one can be found in it later.
		for (int i = 1; i <= 19; i++) Resources.Add("BG" + i, backgrounds[i] = new Sprite());

		new GameObject("Splash").AddComponent<LoadIntroScene>();
		Engine.Run(3.1f);
		Assert.Equal("intro", Application.loadedLevelName);

		// The intro scene: its controller with the three panels, all hidden.
		var intro = new GameObject("IntroSceneController").AddComponent<IntroSceneController>();
		// The panels are assigned and hidden before the first frame, so the controller finds them
		// set when it starts.
		intro.AdvertisementPanel = new GameObject("AdvertisementPanel");
		intro.AgreementPanel = new GameObject("AgreementPanel");
		intro.LoadingPanel = new GameObject("LoadingPanel");
		foreach (var panel in new[] { intro.AdvertisementPanel, intro.AgreementPanel, intro.LoadingPanel }) panel.SetActive(false);
		// One frame is enough for the controller to decide and request MainUI.
		Engine.Step(0.02f);

		Assert.Equal("MainUI", Application.loadedLevelName);
		// The fresh-start flag must be the inverse of the saved tutorial flag.
		Assert.Equal(!tutorialFinished, VelnodexCloudDataSaveRestoreManager.didFreshStarted);
		// A fresh start begins the cloud backup tables anew; a returning player's are kept.
		Assert.Equal(tutorialFinished, VelnodexCloudDataSaveRestoreManager.dataTable_Int.ContainsKey("earlier"));

		// MainUI's background picks one of BG1..BG19 as it wakes.
		var background = new GameObject("Background");
		// The object stays inactive while its components are added, so the image field is set
		// before the pick that runs on activation.
		background.SetActive(false);
		var bg = background.AddComponent<Image>();
		background.AddComponent<RandomBGImageOnStart>().backgroundImage = bg;
		background.SetActive(true);
		Assert.Contains(bg.sprite, backgrounds);
		Assert.True(bg.preserveAspect);
	}
}

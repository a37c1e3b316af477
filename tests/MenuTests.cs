/*
 * Integration tests for the main menu (scene 0) and the store scene (scene 2). They seed
 * PlayerPrefs, load a scene, run taps through GameTest, and then check panels, text, animator
 * flags, audio volumes and the logged Output. Saved values are written on the first start and read
 * back on a later Load, so several tests load the menu twice to cover both paths.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void FirstStartSeedsCoinsAndVolumesAndALaterStartRestoresThem()
	{
		// The first start writes a score of 500 and full volumes. A later start shows the stored
		// score and routes the music volume to SoundManager's AudioSource and the sound volume to
		// AudioListener.volume.
		Load(0);
		Assert.Equal("$500", Text("Score"));
		Assert.Equal(1f, PlayerPrefs.GetFloat("MusicVol"));
		Assert.Equal(1f, PlayerPrefs.GetFloat("SoundVol"));
		PlayerPrefs.SetInt("Score", 700);
		PlayerPrefs.SetFloat("MusicVol", 0.25f);
		PlayerPrefs.SetFloat("SoundVol", 0.5f);
		Load(0);
		Assert.Equal("$700", Text("Score"));
		Assert.Equal(0.25f, Host.Obj("SoundManager").GetComponent<AudioSource>().volume);
		Assert.Equal(0.5f, AudioListener.volume);
	}

	[Theory]
	[InlineData(0, "CurrentLevelG")]
	[InlineData(1, "CurrentLevelD")]
	[InlineData(2, "CurrentLevelS")]
	public void MenuAndStoreShowTheEnvironmentsOwnLevel(int environment, string key)
	{
		// Each environment shows its own stored progress plus one, both in the menu and in the
		// store (scene 2): 6 is shown as 7.
		PlayerPrefs.SetInt("EnvSelected", environment);
		PlayerPrefs.SetInt(key, 6);
		Load(0);
		Assert.Equal("7", Text("CurrentLevel"));
		Load(2);
		Assert.Equal("7", Text("levelTxt"));
	}

	[Theory]
	[InlineData("SaveName", "Rambo")]
	[InlineData("CancelPlayerInfoBtn", "COMMANDO")]
	public void NamePromptShowsUntilANameIsStored(string tap, string name)
	{
		Load(0);
		Assert.True(Active("PlayerInfo"));
		// SaveName stores the typed text, while cancelling stores the default name. Either way, a
		// stored name keeps the prompt hidden on the next start.
		Run("set NameField Rambo", tap);
		Assert.Equal(name, PlayerPrefs.GetString("Name"));
		Assert.False(Active("PlayerInfo"));
		Load(0);
		Assert.False(Active("PlayerInfo"));
	}

	[Fact]
	public void SettingsPreviewTheVolumesAndOkStoresThem()
	{
		Load(0, "Setting");
		Assert.True(Active("SettingPanel"));
		Assert.Equal(1f, Host.Obj("MusicSlider").GetComponent<Slider>().value);
		// Moving the sliders changes the playing volumes straight away, but nothing is saved until
		// OK is pressed.
		Run("set MusicSlider 0.3", "MusicVolumeChange", "set SoundSlider 0.4", "SoundVolumeChange");
		Assert.Equal(0.3f, Host.Obj("SoundManager").GetComponent<AudioSource>().volume);
		Assert.Equal(0.4f, AudioListener.volume);
		Assert.Equal(1f, PlayerPrefs.GetFloat("MusicVol"));
		Run("OK");
		Assert.False(Active("SettingPanel"));
		Assert.Equal(0.3f, PlayerPrefs.GetFloat("MusicVol"));
		Assert.Equal(0.4f, PlayerPrefs.GetFloat("SoundVol"));
		Run("Setting", "Cancel");
		Assert.False(Active("SettingPanel"));
	}

	[Fact]
	public void ExitPanelClosesOpensTheDeveloperPageOrQuits()
	{
		Load(0, "Quit");
		Assert.True(Active("ExitPanel"));
		// Opening the exit panel sets the Exit flag on the OtherButtons animator and logs the
		// back-press ad hook. No then clears the flag on ButtonsBar.
		Assert.True(Host.Obj("OtherButtons").GetComponent<Animator>().GetBool("Exit"));
		Assert.Contains("ADManager.BackPress()", Output);
		Run("No");
		Assert.False(Active("ExitPanel"));
		Assert.False(Host.Obj("ButtonsBar").GetComponent<Animator>().GetBool("Exit"));
		// More closes the panel and then opens the developer page, and Yes requests that the
		// application quit.
		Run("Quit", "More");
		Assert.False(Active("ExitPanel"));
		Assert.Contains("OpenURL https://play.google.com/store/apps/developer?id=Example+Studio", Output);
		Run("Yes");
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void PlayLoadsTheNextSceneAndRateAndPrivacyOpenTheirPages()
	{
		Load(0, "Rate", "PrivacyPolicy", "Play");
		Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.example.shooter", Output);
		Assert.Contains("OpenURL https://privacy.example/about/", Output);
		// The pages open before Play, and Play moves on to scene 1.
		Assert.Equal(1, Scene);
	}

	[Fact]
	public void HelpStepsThroughTheTutorialAndRestartsItEachTime()
	{
		// Help hides the upper bar and starts at Step1. Each GOTIT moves forward one step.
		Load(0, "Help");
		Assert.False(Active("UpperBar"));
		Assert.True(Active("Step1"));
		Run("GOTIT");
		Assert.False(Active("Step1"));
		Assert.True(Active("Step2"));
		Run("GOTIT", "TutorialDone");
		Assert.False(Active("HelpPanel"));
		Assert.True(Active("UpperBar"));
		// Reopening Help starts again at Step1 with the completion view hidden.
		Run("Help");
		Assert.True(Active("Step1"));
		Assert.False(Active("TutorialComplete"));
		Run("SkipTutorial");
		Assert.False(Active("HelpPanel"));
	}

	[Theory]
	[InlineData("unity finished", "CongraPanel", "GetPistolDone", 1)]
	[InlineData("unity skipped", "SkippedADPanel", "SkippedADPanel", 0)]
	[InlineData("unity failed", null, null, 0)]
	[InlineData("heyzap", "CongraPanel", "GetPistolDone", 1)]
	[InlineData("none", "NoADsLoadedPanel", "OkNoADloaded", 0)]
	public void RewardPistolFollowsTheAdOutcome(string ads, string panel, string close, int pistol)
	{
		// A reward that finishes, or an ad from the second source, grants the pistol and shows the
		// congratulation panel. Skipped or missing ads show their own panel. A failed ad shows no
		// panel. After a reload, the gift button stays visible only while the pistol is missing.
		PlayAd(0, "GetPistol", ads, panel, close);
		Assert.Equal(pistol, PlayerPrefs.GetInt("Pistol"));
		Load(0);
		Assert.Equal(pistol == 0, Active("GiftBtn"));
	}

	[Fact]
	public void ShareSendsTheTextThroughTheChooser()
	{
		// Sharing goes through an Android send intent, with a subject and a text body, wrapped in
		// a chooser.
		Load(0, "Share");
		Assert.Contains("startActivity(android.content.Intent.createChooser(android.content.Intent(setAction(ACTION_SEND), setType(text/plain), "
			+ "putExtra(EXTRA_SUBJECT, Best Commando Shooting Game), putExtra(EXTRA_TEXT, https://play.google.com/store/apps/details?id=com.example.shooter)), Share Via))", Output);
	}

	[Fact]
	public void RemoveAdsButtonHidesOnceAdsAreRemoved()
	{
		Load(0);
		Assert.True(Active("RemoveADS"));
		PlayerPrefs.SetInt("RemoveADS", 1);
		// A single frame is enough to hide the button, so the flag is checked on each frame rather
		// than only at start.
		Engine.Frame();
		Assert.False(Active("RemoveADS"));
	}

	[Fact]
	public void IntroVideoPlaysOnlyOnTheFirstStart()
	{
		Load(0);
		Assert.Contains("PlayFullScreenMovie Video.mp4", Output);
		Assert.Equal(1, PlayerPrefs.GetInt("VideoPlayed"));
		// The output is measured here so that the check below looks only at what the second start
		// logs.
		int length = Output.Length;
		Load(0);
		Assert.DoesNotContain("Video.mp4", Output.Substring(length));
	}
}

/*
 * Integration tests for the level scene (scene 4), driven through GameTest's Load and Run commands
 * and checked through panel visibility, displayed text, PlayerPrefs keys and logged Output. Each
 * test sets PlayerPrefs or LevelController.levelSelected before Load, so the scene's start-up
 * reads them. Output keeps growing across reloads within a test, so several checks count matches
 * instead of testing whether a line is present.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : GameTest
{
	/// <summary>The player's weapon kills every live enemy, then three seconds pass.</summary>
	static void ClearLevel()
	{
		// FindObjectsOfType returns only active objects, so enemies that are already hidden are
		// not hidden again.
		foreach (EnemiesCounter enemy in Object.FindObjectsOfType<EnemiesCounter>()) Run("hide " + enemy.gameObject.name);
		// Three seconds is the clear delay measured in the test below: nothing at 2.9 seconds,
		// then the panel at 3.0.
		Run("wait 3");
	}

	[Fact]
	public void LevelStartsWithItsEnemiesAndNumberShownAndPanelsHidden()
	{
		// levelSelected is a zero-based index: 2 activates Level3 and displays "3".
		LevelController.levelSelected = 2;
		// Time is stopped before loading to prove that loading restores timeScale to 1.
		Time.timeScale = 0;
		Load(4);
		Assert.True(Active("Level3"));
		Assert.Equal("2", Text("ELengthTotal"));
		Assert.Equal("3", Text("CurrentLevel"));
		Assert.All(new[] { "PausePanel", "ClearPanel", "FailPanel", "AlertPanel", "Review", "UpdateItemsStore" }, p => Assert.False(Active(p)));
		Assert.Equal(1, Time.timeScale);
	}

	[Theory]
	[InlineData(4, 0, false)]
	[InlineData(5, 0, true)]
	[InlineData(5, 1, false)]
	public void SniperAlertShowsFromIndexFiveWithoutTheSniper(int level, int sniper, bool alert)
	{
		// The alert needs an index of at least 5 and a Sniper value of 0. Index 4, or Sniper 1,
		// keeps it hidden.
		LevelController.levelSelected = level;
		PlayerPrefs.SetInt("Sniper", sniper);
		Load(4);
		Assert.Equal(alert, Active("AlertPanel"));
		Run("CancelAlertPanel");
		Assert.False(Active("AlertPanel"));
		// The alert stays hidden when DoneMapAlert runs straight after the reload.
		Load(4, "DoneMapAlert");
		Assert.False(Active("AlertPanel"));
	}

	[Fact]
	public void ClearingTheLastEnemyShowsTheClearPanelAfterThreeSeconds()
	{
		Load(4, "hide Enemy1.1");
		Assert.Equal("1", Text("ELengthLeft"));
		// After 2.9 seconds the counter already reads 0, but the clear panel is still waiting on
		// its delay.
		Run("hide Enemy1.2", "wait 2.9");
		Assert.Equal("0", Text("ELengthLeft"));
		Assert.False(Active("ClearPanel"));
		Run("wait 0.1");
		Assert.True(Active("ClearPanel"));
		Assert.Equal(0, Time.timeScale);
		// Clearing index 0 raises the stored progress and the selected index from 0 to 1.
		Assert.Equal(1, PlayerPrefs.GetInt("CurrentLevelG"));
		Assert.Equal(1, LevelController.levelSelected);
		Assert.True(Active("Review"));
		// Posting a review stores the Review flag and opens the store page.
		Run("PostReview");
		Assert.False(Active("Review"));
		Assert.Equal(1, PlayerPrefs.GetInt("Review"));
		Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.example.game", Output);
	}

	[Fact]
	public void NoReviewShowsTheAdsAndAStoredReviewSkipsThePanel()
	{
		Load(4);
		ClearLevel();
		Run("NoReview");
		Assert.False(Active("Review"));
		Assert.Contains("ADManager.Cleared()", Output);
		// With Review stored, the second clear skips the panel but still runs the cleared ad hook,
		// giving two matches in all.
		PlayerPrefs.SetInt("Review", 1);
		Load(4);
		ClearLevel();
		Assert.False(Active("Review"));
		Assert.Equal(2, Regex.Matches(Output, @"ADManager\.Cleared\(\)").Count);
	}

	[Fact]
	public void EveryClearSelectsTheNextLevelAndOnlyTheFurthestRaisesProgress()
	{
		// Progress 3 and index 3 become 4. Replaying index 1 then selects 2 but leaves progress at
		// 4, because 1 is below the furthest level.
		PlayerPrefs.SetInt("CurrentLevelG", 3);
		LevelController.levelSelected = 3;
		Load(4);
		ClearLevel();
		Assert.Equal(4, PlayerPrefs.GetInt("CurrentLevelG"));
		Assert.Equal(4, LevelController.levelSelected);
		LevelController.levelSelected = 1;
		Load(4);
		ClearLevel();
		Assert.Equal(4, PlayerPrefs.GetInt("CurrentLevelG"));
		Assert.Equal(2, LevelController.levelSelected);
	}

	[Theory]
	[InlineData(1, "CurrentLevelD")]
	[InlineData(2, "CurrentLevelS")]
	public void ClearRaisesTheEnvironmentsOwnProgress(int environment, string key)
	{
		// Environments 1 and 2 keep their own progress keys, and the default key stays at 0.
		PlayerPrefs.SetInt("EnvSelected", environment);
		PlayerPrefs.SetInt(key, 3);
		LevelController.levelSelected = 3;
		Load(4);
		ClearLevel();
		Assert.Equal(4, PlayerPrefs.GetInt(key));
		Assert.Equal(4, LevelController.levelSelected);
		Assert.Equal(0, PlayerPrefs.GetInt("CurrentLevelG"));
	}

	[Fact]
	public void FailureShowsTheFailPanelWithAdsOnceAndNoClearAdvances()
	{
		Load(4, "fail", "wait 0.5");
		Assert.True(Active("FailPanel"));
		// The failed ad hook must be logged exactly once, even after the extra half second.
		Assert.Single(Regex.Matches(Output, @"ADManager\.Failed\(\)"));
		ClearLevel();
		Assert.Equal(0, PlayerPrefs.GetInt("CurrentLevelG"));
		// Once the level has failed, removing all enemies neither raises progress nor selects
		// another level.
		Assert.Equal(0, LevelController.levelSelected);
	}

	[Fact]
	public void PauseStopsTimeWithAdsAndResumeRestartsIt()
	{
		Load(4, "GamePause");
		Assert.Equal(0, Time.timeScale);
		Assert.True(Active("PausePanel"));
		Assert.Contains("ADManager.Paused()", Output);
		Run("Resume");
		Assert.Equal(1, Time.timeScale);
		Assert.False(Active("PausePanel"));
	}

	[Theory]
	[InlineData("Replay", 4)]
	[InlineData("Level", 4)]
	[InlineData("Next", 4)]
	[InlineData("Home", 0)]
	[InlineData("Store", 2)]
	public void NavigationLoadsItsScene(string tap, int scene)
	{
		Load(4, "hide Enemy1.1", tap);
		Assert.Equal(scene, Scene);
		// Scenes that reload the level bring the hidden enemy back, so nothing from the previous
		// run carries over.
		if (scene == 4) Assert.True(Active("Enemy1.1"));
	}

	[Fact]
	public void TerrainTakesTheSelectedEnvironment()
	{
		// Environment 1 swaps the skybox and all three terrain layers, each tiled at 10 by 10.
		PlayerPrefs.SetInt("EnvSelected", 1);
		Load(4);
		Assert.Equal("SkyboxD", RenderSettings.skybox.name);
		SplatPrototype[] layers = Object.FindObjectOfType<TerrainTextureChanger>().terraindata.splatPrototypes;
		Assert.Equal(new[] { "GroundD1", "GroundD2", "GroundD3" }, layers.Select(l => l.texture.name));
		Assert.All(layers, l => Assert.Equal(new Vector2(10, 10), l.tileSize));
	}

	[Fact]
	public void RescueTriggerLogs()
	{
		Load(4, "trigger RescuesManager");
		Assert.Contains("bla bla", Output);
	}
}

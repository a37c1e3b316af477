using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using Heyzap;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads scenes through the host's builders with PlayerPrefs and ads reset, plays commands as the
/// player would and reads what the scripts left behind.
/// </summary>
public abstract class GameTest
{
	readonly StringWriter output = new StringWriter();

	protected GameTest()
	{
		PlayerPrefs.DeleteAll();
		Advertisement.ready = HZIncentivizedAd.available = false;
		Advertisement.outcome = ShowResult.Finished;
		LevelController.levelSelected = 0;
		Console.SetOut(output);
		Host.Register();
	}

	protected string Output => output.ToString();

	protected static void Load(int scene, params string[] commands)
	{
		SceneManager.LoadScene(scene);
		Engine.Frame();
		Run(commands);
	}

	protected static void Run(params string[] commands)
	{
		foreach (string command in commands) Host.Run(command);
	}

	protected static bool Active(string name) => Host.Obj(name).activeInHierarchy;

	protected static string Text(string name) => Host.Obj(name).GetComponent<Text>().text;

	protected static int Scene => SceneManager.GetActiveScene().buildIndex;

	/// <summary>Plays a rewarded video with that outcome, then closes the panel it opened.</summary>
	protected void PlayAd(int scene, string tap, string ads, string panel, string close)
	{
		Load(scene, "ads " + ads, tap);
		if (panel == null) {
			Assert.Contains("Error: The ad failed to be shown.", Output);
			return;
		}
		Assert.True(Active(panel));
		Run(close);
		Assert.False(Active(panel));
	}
}

/*
 * Plays the intro movie only until VideoPlayed is set. Awake starts StartVideo only when
 * VideoPlayed is 0, and StartVideo plays the movie full screen and then sets the flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class VideoController : MonoBehaviour
{
	private string videoName = "Video.mp4";
	private Coroutine video;

	void Awake()
	{
		if (PlayerPrefs.GetInt ("VideoPlayed") == 0) {
		
			video = StartCoroutine (StartVideo ());
		}
	}

	private IEnumerator StartVideo()
	{
		// With CancelOnInput a touch ends playback, and the Fill mode stretches the movie to cover
		// the screen.
		Handheld.PlayFullScreenMovie(videoName, Color.white, FullScreenMovieControlMode.CancelOnInput,
			FullScreenMovieScalingMode.Fill);
		yield return new WaitForEndOfFrame ();
		// The flag is written only after this point, so stopping the coroutine earlier means the
		// movie plays again on the next launch.
		PlayerPrefs.SetInt ("VideoPlayed", 1);
	}

	public void SkipVideo()
	{
		if (video != null) StopCoroutine (video);
	}
}

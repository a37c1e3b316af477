/*
 * Runs the main menu. Start hides the ad banners, seeds or restores the saved settings in
 * PlayerPrefs, shows the level for the selected environment, and decides whether the name prompt
 * and gift button appear. The public methods are UI button handlers. They toggle panels, open
 * store pages or load the next scene, and menu-opening handlers flip the "Exit" bool on the
 * buttonsBar and otherButtons Animators as a pair, with the closing handlers setting it back.
 * Volume sliders change the audio as they move: OK stores the new values and Cancel brings back
 * the stored ones. The rewarded-ad path sets the "Pistol" flag, either right away or through
 * HandleShowResult.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using Heyzap;

public class StartScene : MonoBehaviour
{
	public Slider musicSlider;
	public Slider soundSlider;
	private AudioSource musicController;
	public GameObject buttonsBar;
	public GameObject otherButtons;
	public GameObject playerInfo;
	public GameObject congraPanel;
	public GameObject skippedADPanel;
	public GameObject giftBtn;
	public GameObject helpPanel;
	public GameObject noadsLoadedPanel;
	public GameObject exitPanel;
	public GameObject settingPanel;
	public GameObject upperBar;
	private Material skybox;
	private GameObject removeADS;
	public Text score;
	public Text currentLevel;

	/// <summary>
	/// Subject and body of the text sent by ShareAndroidText.
	/// </summary>
	private string subject = "Best Commando Shooting Game";
	private string body = "https://play.google.com/store/apps/details?id=com.example.shooter";
	void Awake ()
	{
		// Looked up in Awake so that musicController is set before Start and before any button
		// handler uses it; a scene object named "SoundManager" with an AudioSource must exist.
		musicController = GameObject.Find ("SoundManager").GetComponent<AudioSource> ();
	}

	// Use this for initialization
	void Start ()
	{
		ADManager.HideBanner ();
		ADManager.HideNativeBanner ("SL");
		ADManager.HideNativeBanner ("SR");
		ADManager.HideNativeBanner ("M");
		ADManager.HideNativeBanner ("L");
		// PlayerPrefs returns 0 for a missing key, so on the first run this seeds a 500 score and
		// full volumes. On later runs it applies the stored volumes instead.
		if (PlayerPrefs.GetInt ("SettingFlag") == 0) {
			PlayerPrefs.SetInt ("Score", 500);
			PlayerPrefs.SetFloat ("MusicVol", 1.0f);
			PlayerPrefs.SetFloat ("SoundVol", 1.0f);
			PlayerPrefs.SetInt ("SettingFlag", 1);
		} else {
			musicController.volume = PlayerPrefs.GetFloat ("MusicVol");
			AudioListener.volume = PlayerPrefs.GetFloat ("SoundVol");
		}

		// EnvSelected 0 and 1 pick their own level keys, and any other value uses the "S" key.
		// Stored levels start at zero, so a stored 4 is shown as "5".
		if (PlayerPrefs.GetInt ("EnvSelected") == 0) {
			currentLevel.text = (PlayerPrefs.GetInt ("CurrentLevelG") + 1).ToString ();
		} else if (PlayerPrefs.GetInt ("EnvSelected") == 1) {
			currentLevel.text = (PlayerPrefs.GetInt ("CurrentLevelD") + 1).ToString ();
		} else {
			currentLevel.text = (PlayerPrefs.GetInt ("CurrentLevelS") + 1).ToString ();
		}

		playerInfo.gameObject.SetActive (false);


		// On the first run the block above has already set SettingFlag to 1, so this copy takes
		// the else branch and applies the freshly seeded volumes of 1.0.
		if (PlayerPrefs.GetInt ("SettingFlag") == 0) {
			PlayerPrefs.SetInt ("Score", 500);
			PlayerPrefs.SetFloat ("MusicVol", 1.0f);
			PlayerPrefs.SetFloat ("SoundVol", 1.0f);
			PlayerPrefs.SetInt ("SettingFlag", 1);
		} else {
			musicController.volume = PlayerPrefs.GetFloat ("MusicVol");
			AudioListener.volume = PlayerPrefs.GetFloat ("SoundVol");
		}
		// Once the pistol has been earned, the gift button stays hidden.
		if (PlayerPrefs.GetInt ("Pistol") == 1) {
			giftBtn.gameObject.SetActive (false);
		}
		// A missing "Name" key reads as empty, so the name prompt appears until SaveName or
		// CancelPlayerInfoBtn stores a name.
		if (PlayerPrefs.GetString ("Name") != string.Empty) {
			playerInfo.gameObject.SetActive (false);
		} else
			playerInfo.gameObject.SetActive (true);


		// GameObject.Find only sees active objects, so RemoveADS must be active when Start runs.
		// Update then shows or hides it every frame.
		removeADS = GameObject.Find ("RemoveADS");
	}

	void Update ()
	{
		// Rebuilt every frame from PlayerPrefs, so a score change made anywhere shows up at once.
		score.text = "$" + PlayerPrefs.GetInt ("Score").ToString ();

		// timeScale persists across scene loads, so this undoes a zero value left by a paused
		// scene.
		Time.timeScale = 1;
		if (PlayerPrefs.GetInt("RemoveADS")==1)
		{
			removeADS.gameObject.SetActive(false);
		}
		else
		{
			removeADS.gameObject.SetActive(true);
		}
			
	}

	public void Share ()
	{
		// Runs as a coroutine so the Android intent starts after the current frame ends.
		StartCoroutine (ShareAndroidText ());
	}

	public void Quit ()
	{
		ADManager.BackPress ();
		// Opens the exit confirmation and moves both button groups to their "Exit" state. No and
		// More reverse this.
		exitPanel.gameObject.SetActive (true);
		otherButtons.GetComponent<Animator> ().SetBool ("Exit", true);
		buttonsBar.GetComponent<Animator> ().SetBool ("Exit", true);
	}

	public void Play ()
	{

		// Loads the scene after this one in build order.
		SceneManager.LoadScene (SceneManager.GetActiveScene ().buildIndex + 1);
	}

	public void More ()
	{
		exitPanel.gameObject.SetActive (false);
		Application.OpenURL ("https://play.google.com/store/apps/developer?id=Example+Studio");
		exitPanel.gameObject.SetActive (false);
		buttonsBar.GetComponent<Animator> ().SetBool ("Exit", false);
		otherButtons.GetComponent<Animator> ().SetBool ("Exit", false);
	}

	public void Rate ()
	{
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.shooter");
	}

	public void Help ()
	{
		upperBar.gameObject.SetActive (false);
		helpPanel.gameObject.SetActive (true);
	}

	public void Yes ()
	{
		Application.Quit ();
	}

	public void No ()
	{
		exitPanel.gameObject.SetActive (false);
		buttonsBar.GetComponent<Animator> ().SetBool ("Exit", false);
		otherButtons.GetComponent<Animator> ().SetBool ("Exit", false);
	}

	public void Setting ()
	{
		settingPanel.gameObject.SetActive (true);
		// The sliders start at the stored values, so MusicVolumeChange and SoundVolumeChange
		// preview from there.
		musicSlider.value = PlayerPrefs.GetFloat ("MusicVol");
		soundSlider.value = PlayerPrefs.GetFloat ("SoundVol");
		buttonsBar.GetComponent<Animator> ().SetBool ("Exit", true);
		otherButtons.GetComponent<Animator> ().SetBool ("Exit", true);

	}

	public void OK ()
	{
		settingPanel.gameObject.SetActive (false);
		buttonsBar.GetComponent<Animator> ().SetBool ("Exit", false);
		otherButtons.GetComponent<Animator> ().SetBool ("Exit", false);
		// The slider values are stored first, then applied; Save writes the prefs out right away.
		PlayerPrefs.SetFloat ("MusicVol", musicSlider.value);
		PlayerPrefs.SetFloat ("SoundVol", soundSlider.value);
		musicController.volume = PlayerPrefs.GetFloat ("MusicVol");
		AudioListener.volume = PlayerPrefs.GetFloat ("SoundVol");
		PlayerPrefs.Save ();
	}

	public void Cancel ()
	{
		settingPanel.gameObject.SetActive (false);
		buttonsBar.GetComponent<Animator> ().SetBool ("Exit", false);
		otherButtons.GetComponent<Animator> ().SetBool ("Exit", false);
		// Restores the stored volumes, which undoes any preview made with the sliders.
		musicController.volume = PlayerPrefs.GetFloat ("MusicVol");
		AudioListener.volume = PlayerPrefs.GetFloat ("SoundVol");

	}

	public void GetPistol ()
	{
		// A fetch is requested on every tap so that a later tap may find an HZIncentivizedAd
		// ready.
		HZIncentivizedAd.Fetch ();
		// Unity Ads is tried first. Its outcome arrives later in HandleShowResult, not here.
		if (Advertisement.IsReady ("rewardedVideo")) {
			var options = new ShowOptions { resultCallback = HandleShowResult };
			Advertisement.Show ("rewardedVideo", options);

		} else if (HZIncentivizedAd.IsAvailable ()) {	// Check availability!
			// In this branch the pistol is granted right after Show is called, without waiting for
			// a result.
			HZIncentivizedAd.Show ();
			PlayerPrefs.SetInt ("Pistol", 1);
			giftBtn.gameObject.SetActive (false);
			congraPanel.gameObject.SetActive (true);
		} else {
			noadsLoadedPanel.gameObject.SetActive (true);
		}

	}

	public void OkNoADloaded ()
	{
		noadsLoadedPanel.gameObject.SetActive (false);
	}

	public void GetPistolDone ()
	{
		congraPanel.gameObject.SetActive (false);
	}

	public void SkippedADPanel ()
	{
		skippedADPanel.gameObject.SetActive (false);
	}

	public void TutorialDone ()
	{
		upperBar.gameObject.SetActive (true);
		helpPanel.gameObject.SetActive (false);

	}

	public void PrivacyPolicy ()
	{
		Application.OpenURL ("https://privacy.example/about/");
	}

	/// <summary>
	/// Callback for the Unity Ads rewarded video. Only Finished grants the pistol, Skipped shows
	/// the skipped panel, and Failed only logs.
	/// </summary>
	void HandleShowResult (ShowResult result)
	{
		switch (result) {
		case ShowResult.Finished:

			PlayerPrefs.SetInt ("Pistol", 1);
			giftBtn.gameObject.SetActive (false);
			congraPanel.gameObject.SetActive (true);
			break;
		case ShowResult.Skipped:
			skippedADPanel.gameObject.SetActive (true);
			break;
		case ShowResult.Failed:
			Debug.LogError ("The ad failed to be shown.");
			break;
		}
	}

	public void MusicVolumeChange ()
	{
		musicController.volume = musicSlider.value;
	}

	public void SoundVolumeChange ()
	{
		AudioListener.volume = soundSlider.value;
	}

	public void SkipTutorial ()
	{
		upperBar.gameObject.SetActive (true);
		helpPanel.gameObject.SetActive (false);

	}

	/// <summary>
	/// Builds an Android ACTION_SEND intent of type text/plain with the subject and body, wraps it
	/// in a chooser titled "Share Via", and starts it from Unity's current activity.
	/// AndroidJavaClass only works in the Android player.
	/// </summary>
	private IEnumerator ShareAndroidText ()
	{
		yield return new WaitForEndOfFrame ();
		AndroidJavaClass intentClass = new AndroidJavaClass ("android.content.Intent");
		AndroidJavaObject intentObject = new AndroidJavaObject ("android.content.Intent");
		intentObject.Call<AndroidJavaObject> ("setAction", intentClass.GetStatic<string> ("ACTION_SEND"));
		intentObject.Call<AndroidJavaObject> ("setType", "text/plain");
		intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_SUBJECT"), subject);
		intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_TEXT"), body);
		AndroidJavaClass unity = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject> ("currentActivity");
		AndroidJavaObject jChooser = intentClass.CallStatic<AndroidJavaObject> ("createChooser", intentObject, "Share Via");
		currentActivity.Call ("startActivity", jChooser);
	}

	public void SaveName ()
	{
		// FindObjectOfType returns the first active InputField it finds, so the name field must be
		// the only active one.
		PlayerPrefs.SetString ("Name", FindObjectOfType<InputField> ().text);
		playerInfo.gameObject.SetActive (false);
	}

	public void CancelPlayerInfoBtn ()
	{
		// Storing a default name keeps the prompt from appearing on later launches.
		PlayerPrefs.SetString ("Name", "COMMANDO");
		playerInfo.gameObject.SetActive (false);
	}
}

/*
 * Runs one level scene. Awake finds the UI objects by name, and Start turns on the level chosen in
 * LevelController.levelSelected and resets the panels, static flags and time scale. Each frame,
 * Update refreshes the score and enemy counts. Other scripts signal failure through the static
 * FailerFlag, which Update turns into the fail panel, while a count of zero EnemiesCounter objects
 * starts Delay, which freezes time, shows the clear panel and moves progress forward. Both
 * outcomes share adCounter, so their ads and effects run at most once per scene load.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class GameController : MonoBehaviour
{
    /// <summary>
    /// Static, so other scripts can raise it; static values outlive scene reloads, so Start clears
    /// it for each level.
    /// </summary>
    public static bool FailerFlag = false;
    int enemiesLength;
    Text txtEnemiesLeft, txtEnemiesTotal;
    GameObject pausePanel, clearPanel, failPanel, pauseBtn, alertPanel, updateItemsStore, reviewPanel;
    GameObject enemies;
    Text totalScore, currentLevel;
    Animator[] refugesAnim;
    /// <summary>
    /// Indexed by LevelController.levelSelected; an index past the end throws in Start.
    /// </summary>
    public GameObject[] Levels;
    Material skybox;
    /// <summary>
    /// Update sets it to true once FailerFlag is raised, and Start resets it to false.
    /// </summary>
    public static bool scoreBool;
    /// <summary>
    /// Both the fail branch in Update and Delay act only while this is below 1, and each raises it,
    /// so whichever acts first blocks the other.
    /// </summary>
    int adCounter;

    /// <summary>
    /// GameObject.Find returns only active objects, so these panels must be active when the scene
    /// loads; Start hides them afterwards.
    /// </summary>
    void Awake()
    {
        pausePanel = GameObject.Find("PausePanel");
        clearPanel = GameObject.Find("ClearPanel");
        failPanel = GameObject.Find("FailPanel");
        pauseBtn = GameObject.Find("PauseBtn");
        alertPanel = GameObject.Find("AlertPanel");
        reviewPanel = GameObject.Find("Review");
        updateItemsStore = GameObject.Find("UpdateItemsStore");
        txtEnemiesLeft = GameObject.Find("ELengthLeft").GetComponent<Text>();
        txtEnemiesTotal = GameObject.Find("ELengthTotal").GetComponent<Text>();
        totalScore = GameObject.Find("TotalScore").GetComponent<Text>();

        // PlayerPrefs.GetFloat returns 0 for a missing key, so sound stays muted until SoundVol
        // has been saved.
        AudioListener.volume = PlayerPrefs.GetFloat("SoundVol");
        currentLevel = GameObject.Find("CurrentLevel").GetComponent<Text>();
    }

    void Start()
    {
        ADManager.HideNativeBanner("SL");
        ADManager.HideNativeBanner("SR");
        ADManager.HideNativeBanner("M");
        ADManager.HideNativeBanner("L");
        ADManager.HideBanner();

        // The level must be turned on before counting, because FindGameObjectsWithTag sees only
        // active objects; the total is the number of Flesh objects in the selected level.
        Levels[LevelController.levelSelected].gameObject.SetActive(true);
        txtEnemiesTotal.text = GameObject.FindGameObjectsWithTag("Flesh").Length.ToString();

        alertPanel.gameObject.SetActive(false);
        // From index 5 (shown as level 6) on, the alert appears unless the Sniper key is 1.
        if (LevelController.levelSelected > 4 && PlayerPrefs.GetInt("Sniper") != 1)
        {
            alertPanel.gameObject.SetActive(true);
        }

        reviewPanel.gameObject.SetActive(false);
        updateItemsStore.gameObject.SetActive(false);

        pausePanel.gameObject.SetActive(false);
        clearPanel.gameObject.SetActive(false);
        failPanel.gameObject.SetActive(false);
        FailerFlag = false;
        scoreBool = false;
        // Time.timeScale is global and persists across scene loads, and Delay and GamePause leave
        // it at 0, so it is restored here.
        Time.timeScale = 1.0f;

        adCounter = 0;
        // Level indices are 0-based but shown 1-based: index 0 displays 1.
        currentLevel.text = (LevelController.levelSelected + 1).ToString();
    }


    void Update()
    {
        // The coin total is read from PlayerPrefs every frame, so changes saved elsewhere show up
        // without notifying this script.
        totalScore.text = "$" + PlayerPrefs.GetInt("Score").ToString();
        // FindObjectsOfType skips inactive and destroyed objects, so enemies removed this way drop
        // out of the count.
        enemiesLength = FindObjectsOfType<EnemiesCounter>().Length;
        txtEnemiesLeft.text = enemiesLength.ToString();

        if (FailerFlag)
        {
            scoreBool = true;
            // The ad calls run once, but the fail panel is turned on again every frame while the
            // flag stays set.
            if (adCounter < 1)
            {
                ADManager.ShowBanner(2);
                ADManager.ShowNativeBannerSmallLeft(7);
                ADManager.ShowNativeBannerSmallRight(9);
                ADManager.Failed();
                adCounter++;
            }
            failPanel.gameObject.SetActive(true);
        }

        // While no enemies remain, a new Delay starts every frame; only the first to finish its
        // wait acts, because it raises adCounter.
        if (enemiesLength <= 0)
        {
            StartCoroutine(Delay(3.0f));
        }
    }

    /// <summary>
    /// Saving Review as 1 stops Delay from offering the review panel on later clears; Delay then
    /// shows the clear ads instead.
    /// </summary>
    public void PostReview()
    {
        PlayerPrefs.SetInt("Review", 1);
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game");
        reviewPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the same ads as Delay's branch for players who have already reviewed, but leaves
    /// Review unset, so the panel is offered again on the next clear.
    /// </summary>
    public void NoReview()
    {
        ADManager.Cleared();
        ADManager.ShowBanner(2);
        ADManager.ShowNativeBannerSmallLeft(7);
        ADManager.ShowNativeBannerSmallRight(9);
        reviewPanel.gameObject.SetActive(false);
    }
    /// <summary>
    /// WaitForSeconds uses scaled time, so the 3-second wait from Update stretches or stops with
    /// Time.timeScale.
    /// </summary>
    IEnumerator Delay(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);

        // Shares the counter with the fail path, so a level that already failed is neither shown
        // as cleared nor advanced here.
        if (adCounter < 1)
        {
            // Freezing time stops Update's scaled timers, and with them the Delay coroutines that
            // Update keeps starting.
            Time.timeScale = 0f;
            clearPanel.gameObject.SetActive(true);

            if (PlayerPrefs.GetInt("Review") != 1)
            {
                reviewPanel.gameObject.SetActive(true);
            }
            else
            {
                ADManager.Cleared();
                ADManager.ShowBanner(2);
                ADManager.ShowNativeBannerSmallLeft(7);
                ADManager.ShowNativeBannerSmallRight(9);
            }


            // Progress is saved per environment: EnvSelected 0, 1 and 2 each use their own key,
            // and any other value changes neither a key nor levelSelected.
            if (PlayerPrefs.GetInt("EnvSelected") == 0)
            {
                // The unlocked level moves forward only when the highest unlocked level is
                // cleared; with 5 unlocked, clearing 2 keeps 5.
                if (LevelController.levelSelected == PlayerPrefs.GetInt("CurrentLevelG"))
                {
                    PlayerPrefs.SetInt("CurrentLevelG", LevelController.levelSelected + 1);
                }

                // Every clear selects the next level, e.g. clearing 3 saves 4 above and selects 4.
                LevelController.levelSelected++;
            }
            else if (PlayerPrefs.GetInt("EnvSelected") == 1)
            {
                if (LevelController.levelSelected == PlayerPrefs.GetInt("CurrentLevelD"))
                {
                    PlayerPrefs.SetInt("CurrentLevelD", LevelController.levelSelected + 1);
                }

                LevelController.levelSelected++;
            }
            else if (PlayerPrefs.GetInt("EnvSelected") == 2)
            {
                if (LevelController.levelSelected == PlayerPrefs.GetInt("CurrentLevelS"))
                {
                    PlayerPrefs.SetInt("CurrentLevelS", LevelController.levelSelected + 1);
                }

                LevelController.levelSelected++;
            }

            // Blocks the Delay coroutines still waiting and the fail branch in Update.
            adCounter++;
        }
    }

    /// <summary>
    /// A timeScale of 0 stops scaled timers and physics until Resume sets it back to 1.
    /// </summary>
    public void GamePause()
    {
        Time.timeScale = 0.0f;
        ADManager.Paused();
        ADManager.ShowBanner(2);
        ADManager.ShowNativeBannerSmallLeft(7);
        ADManager.ShowNativeBannerSmallRight(9);
        pausePanel.gameObject.SetActive(true);
    }

    public void UpdateItemsStore()
    {
        updateItemsStore.gameObject.SetActive(true);
    }

    public void Resume()
    {
        Time.timeScale = 1f;
        ADManager.HideBanner();
        ADManager.HideNativeBanner("SL");
        ADManager.HideNativeBanner("SR");
        ADManager.HideNativeBanner("M");
        ADManager.HideNativeBanner("L");
        pausePanel.gameObject.SetActive(false);
    }

    public void Replay()
    {
        // Reloading reruns Awake and Start, which reset the flags and time, but not levelSelected,
        // so after a clear the reload shows the level Delay already moved to.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void Level()
    {
        ADManager.HideNativeBanner("SL");
        ADManager.HideNativeBanner("SR");
        ADManager.HideNativeBanner("M");
        ADManager.HideNativeBanner("L");
        // Build index 4 is also the scene Next loads.
        SceneManager.LoadScene(4);
    }

    public void Next()
    {
        SceneManager.LoadScene(4);
    }

    /// <summary>
    /// LoadScene finishes on a later frame, so the ad calls that follow still run, and the static
    /// showInterstitial flag is left raised on ADManager.
    /// </summary>
    public void Home()
    {
        SceneManager.LoadScene(0);
        ADManager.HideNativeBanner("SL");
        ADManager.HideNativeBanner("SR");
        ADManager.HideNativeBanner("M");
        ADManager.HideNativeBanner("L");
        ADManager.ShowBanner(2);
        ADManager.showInterstitial = true;
    }

    public void Store()
    {
        SceneManager.LoadScene(2);
    }

    public void CancelAlertPanel()
    {
        alertPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Does the same as CancelAlertPanel.
    /// </summary>
    public void DoneMapAlert()
    {
        alertPanel.gameObject.SetActive(false);
    }
}

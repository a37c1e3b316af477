/*
 * Runs the store scene for weapons and items. Start shows the highest unlocked level of the
 * selected environment and hides the dialogs. Every frame, Update marks as OWNED each item whose
 * PlayerPrefs flag is 1. The buy methods spend the saved Score and set those flags, so Update
 * turns off the matching button on the next frame, while a shortfall opens the warning panel
 * instead. The select methods only fill the stat bars and tint the chosen weapon's button. Coins
 * can also be earned by rewarded video, tried first through Unity Ads, where HandleShowResult
 * credits the score, and then through HZIncentivizedAd.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Heyzap;
using UnityEngine.Advertisements;

public class GunStore : MonoBehaviour
{

    /// <summary>
    /// Filled by the select methods; fillAmount is the filled fraction of each bar, from 0 to 1.
    /// </summary>
    public Image Accuracy, Damege, FireRate, FireRange, ZoomRange;
    Button statusAK47, statusSniper, statusShotgun, statusBullets, statusArmour, statusGrenade;
    GameObject btnAK47, btnSniper, btnShotgun;
    Text txtScore;
    /// <summary>
    /// These public fields are set on the component rather than found by name; Start hides only
    /// CongraPanel, WarningPanel and itemPanel.
    /// </summary>
    public GameObject CongraPanel, WarningPanel, adCongr, noADAvailble, skippedADPanel, itemPanel;
    Text level;
    /// <summary>
    /// GameObject.Find returns only active objects, so each named object must be active when the
    /// scene loads.
    /// </summary>
    void Awake()
    {
        level = GameObject.Find("levelTxt").GetComponent<Text>();
        statusAK47 = GameObject.Find("BuyAK47").GetComponent<Button>();
        statusShotgun = GameObject.Find("BuyShotgun").GetComponent<Button>();
        statusSniper = GameObject.Find("BuySniper").GetComponent<Button>();
        statusBullets = GameObject.Find("BuyBullets").GetComponent<Button>();
        statusArmour = GameObject.Find("BuyArmour").GetComponent<Button>();
        statusGrenade = GameObject.Find("BuyGrenade").GetComponent<Button>();
        btnShotgun = GameObject.Find("SHOTGUN");
        btnSniper = GameObject.Find("SNIPER");
        btnAK47 = GameObject.Find("AK47");
        txtScore = GameObject.Find("txtScore").GetComponent<Text>();

        AudioListener.volume = PlayerPrefs.GetFloat("SoundVol");
    }

    void Start()
    {
        ADManager.HideNativeBanner("SL");
        ADManager.HideNativeBanner("SR");
        ADManager.HideNativeBanner("M");
        ADManager.HideNativeBanner("L");
        ADManager.HideBanner();

        if (PlayerPrefs.GetInt("EnvSelected") == 0)
        {
            // The saved keys hold 0-based indices shown 1-based, so a CurrentLevelG of 3 displays
            // 4; any EnvSelected other than 0 or 1 reads CurrentLevelS.
            level.text = (PlayerPrefs.GetInt("CurrentLevelG") + 1).ToString();
        }
        else if (PlayerPrefs.GetInt("EnvSelected") == 1)
        {
            level.text = (PlayerPrefs.GetInt("CurrentLevelD") + 1).ToString();
        }
        else
        {
            level.text = (PlayerPrefs.GetInt("CurrentLevelS") + 1).ToString();
        }

        CongraPanel.gameObject.SetActive(false);
        WarningPanel.gameObject.SetActive(false);
        itemPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Polling PlayerPrefs each frame lets a purchase change its button without the buy method
    /// touching the button.
    /// </summary>
    void Update()
    {
        txtScore.text = "$" + PlayerPrefs.GetInt("Score").ToString();

        if (PlayerPrefs.GetInt("AK47") == 1)
        {
            // The label changed is the first Text found under the button.
            statusAK47.GetComponentInChildren<Text>().text = "OWNED";
            statusAK47.interactable = false;
        }

        if (PlayerPrefs.GetInt("Sniper") == 1)
        {
            statusSniper.GetComponentInChildren<Text>().text = "OWNED";
            statusSniper.interactable = false;
        }

        if (PlayerPrefs.GetInt("Shotgun") == 1)
        {
            statusShotgun.GetComponentInChildren<Text>().text = "OWNED";
            statusShotgun.interactable = false;
        }

        if (PlayerPrefs.GetInt("Grenade") == 1)
        {
            statusGrenade.GetComponentInChildren<Text>().text = "OWNED";
            statusGrenade.interactable = false;
        }

        if (PlayerPrefs.GetInt("Armour") == 1)
        {
            statusArmour.GetComponentInChildren<Text>().text = "OWNED";
            statusArmour.interactable = false;
        }

        if (PlayerPrefs.GetInt("Ammo") == 1)
        {
            statusBullets.GetComponentInChildren<Text>().text = "OWNED";
            statusBullets.interactable = false;
        }

        // Reset every frame, so a timeScale of 0 left by a paused or cleared level does not carry
        // into this scene.
        Time.timeScale = 1.0f;
    }

    /// <summary>
    /// The bar values are fixed per weapon; an orange tint marks the chosen button and the other
    /// two go back to white.
    /// </summary>
    public void AK47Selected()
    {
        Accuracy.fillAmount = 0.5f;
        Damege.fillAmount = 0.75f;
        FireRate.fillAmount = 0.75f;
        FireRange.fillAmount = 0.7f;
        ZoomRange.fillAmount = 0.33f;

        btnAK47.GetComponent<Image>().color = new Color32(188, 120, 0, 255);
        btnShotgun.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
        btnSniper.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
    }

    public void SHOTGUNSelected()
    {
        Accuracy.fillAmount = 0.4f;
        Damege.fillAmount = 0.6f;
        FireRate.fillAmount = 0.35f;
        FireRange.fillAmount = 0.4f;
        ZoomRange.fillAmount = 0.17f;

        btnShotgun.GetComponent<Image>().color = new Color32(188, 120, 0, 255);
        btnAK47.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
        btnSniper.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
    }

    public void SNIPERSelected()
    {
        Accuracy.fillAmount = 1.0f;
        Damege.fillAmount = 1.0f;
        FireRate.fillAmount = 0.01f;
        FireRange.fillAmount = 1.0f;
        ZoomRange.fillAmount = 0.95f;

        btnSniper.GetComponent<Image>().color = new Color32(188, 120, 0, 255);
        btnShotgun.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
        btnAK47.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
    }

    /// <summary>
    /// Costs 1000, and the check keeps Score from going below zero here: 1200 becomes 200 and Ammo
    /// becomes 1.
    /// </summary>
    public void buyBullets()
    {
        if (PlayerPrefs.GetInt("Score") >= 1000)
        {
            PlayerPrefs.SetInt("Score", PlayerPrefs.GetInt("Score") - 1000);
            PlayerPrefs.SetInt("Ammo", 1);
            CongraPanel.gameObject.SetActive(true);
        }
        else
        {
            WarningPanel.gameObject.SetActive(true);
            // txtCurrentScore is looked up only after the panel is turned on, because Find skips
            // inactive objects; it shows the current balance, not the missing amount.
            GameObject.Find("txtCurrentScore").GetComponent<Text>().text = "YOU HAVE <color=red>$" + PlayerPrefs.GetInt("Score") + "</color> COINS";
        }
    }

    public void buyArmour()
    {
        if (PlayerPrefs.GetInt("Score") >= 1000)
        {
            PlayerPrefs.SetInt("Score", PlayerPrefs.GetInt("Score") - 1000);
            PlayerPrefs.SetInt("Armour", 1);
            CongraPanel.gameObject.SetActive(true);
        }
        else
        {
            WarningPanel.gameObject.SetActive(true);
            GameObject.Find("txtCurrentScore").GetComponent<Text>().text = "YOU HAVE <color=red>$" + PlayerPrefs.GetInt("Score") + "</color> COINS";
        }
    }

    public void buyGrenade()
    {
        if (PlayerPrefs.GetInt("Score") >= 1000)
        {
            PlayerPrefs.SetInt("Score", PlayerPrefs.GetInt("Score") - 1000);
            PlayerPrefs.SetInt("Grenade", 1);
            CongraPanel.gameObject.SetActive(true);
        }
        else
        {
            WarningPanel.gameObject.SetActive(true);
            GameObject.Find("txtCurrentScore").GetComponent<Text>().text = "YOU HAVE <color=red>$" + PlayerPrefs.GetInt("Score") + "</color> COINS";
        }
    }

    /// <summary>
    /// Weapon prices are 1500 for AK47, 2000 for the shotgun and 2500 for the sniper; a Sniper flag
    /// of 1 also stops GameController showing its alert from level index 5 on.
    /// </summary>
    public void buyAK47()
    {
        if (PlayerPrefs.GetInt("Score") >= 1500)
        {
            PlayerPrefs.SetInt("Score", PlayerPrefs.GetInt("Score") - 1500);
            PlayerPrefs.SetInt("AK47", 1);
            CongraPanel.gameObject.SetActive(true);
        }
        else
        {
            WarningPanel.gameObject.SetActive(true);
            GameObject.Find("txtCurrentScore").GetComponent<Text>().text = "YOU HAVE <color=red>$" + PlayerPrefs.GetInt("Score") + "</color> COINS";
        }
    }

    public void buyShotGun()
    {
        if (PlayerPrefs.GetInt("Score") >= 2000)
        {
            PlayerPrefs.SetInt("Score", PlayerPrefs.GetInt("Score") - 2000);
            PlayerPrefs.SetInt("Shotgun", 1);
            CongraPanel.gameObject.SetActive(true);
        }
        else
        {
            WarningPanel.gameObject.SetActive(true);
            GameObject.Find("txtCurrentScore").GetComponent<Text>().text = "YOU HAVE <color=red>$" + PlayerPrefs.GetInt("Score") + "</color> COINS";
        }
    }

    public void buySniper()
    {
        if (PlayerPrefs.GetInt("Score") >= 2500)
        {
            PlayerPrefs.SetInt("Score", PlayerPrefs.GetInt("Score") - 2500);
            PlayerPrefs.SetInt("Sniper", 1);
            CongraPanel.gameObject.SetActive(true);
        }
        else
        {
            WarningPanel.gameObject.SetActive(true);
            GameObject.Find("txtCurrentScore").GetComponent<Text>().text = "YOU HAVE <color=red>$" + PlayerPrefs.GetInt("Score") + "</color> COINS";
        }
    }

    /// <summary>
    /// Depends on build order: the scene one build index lower is where Back leads, and ProceedNext
    /// likewise goes one higher.
    /// </summary>
    public void Back()
    {
        ADManager.BackPress();
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex - 1);
    }

    public void ProceedNext()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }

    public void CongDone()
    {
        CongraPanel.gameObject.SetActive(false);
    }

    public void WarnCancel()
    {
        WarningPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Closes the warning and goes straight into the rewarded video flow.
    /// </summary>
    public void BuyMore()
    {
        WarningPanel.gameObject.SetActive(false);
        Get1000Coins();
    }

    public void CongraPanelDone()
    {
        CongraPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// HZIncentivizedAd.Fetch is called on every press, before the checks below, and Unity Ads'
    /// rewardedVideo placement is tried first whenever it is ready.
    /// </summary>
    public void Get1000Coins()
    {
        HZIncentivizedAd.Fetch();
        if (Advertisement.IsReady("rewardedVideo"))
        {
            // On this path the reward comes later, from HandleShowResult, and only when the video
            // finishes.
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
        else if (HZIncentivizedAd.IsAvailable())
        {
            HZIncentivizedAd.Show();
            // This path credits 500 as soon as Show is called, without a completion result, the
            // same amount as a finished Unity Ads video.
            PlayerPrefs.SetInt("Score", PlayerPrefs.GetInt("Score") + 500);
            adCongr.gameObject.SetActive(true);
        }
        else
        {
            noADAvailble.gameObject.SetActive(true);
        }

    }
    /// <summary>
    /// Unity Ads calls this when the video closes; only Finished adds coins, Skipped opens its
    /// panel with no reward, and Failed only logs.
    /// </summary>
    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                PlayerPrefs.SetInt("Score", PlayerPrefs.GetInt("Score") + 500);
                adCongr.gameObject.SetActive(true);
                break;
            case ShowResult.Skipped:
                skippedADPanel.gameObject.SetActive(true);
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }

    /// <summary>
    /// CongrDone, NoADOK and SkippedAD each close the panel that one of the reward outcomes opened.
    /// </summary>
    public void CongrDone()
    {
        adCongr.gameObject.SetActive(false);
    }

    public void NoADOK()
    {
        noADAvailble.gameObject.SetActive(false);
    }

    public void SkippedAD()
    {
        skippedADPanel.gameObject.SetActive(false);
    }

    public void MoreGames()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
    }
}

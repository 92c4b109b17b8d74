/*
 * Shows the end-of-level result picked by the GameOver pref string. LevelComplete, TimeUp and
 * Crash each reveal their own panel, and a level completion can raise UnlockedLevel by one. Start
 * also adds this round's Earning to TotalEarning and displays the round's time and earning. The
 * buttons then load level selection, replay GamePlay or return to vehicle selection. On Android,
 * players without the Purchasing flag are shown an ad first.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class GameOver : MonoBehaviour {

    public GameObject crash;
    public GameObject timeUp;
    public GameObject levelComplete;
    public GameObject loading;

    public GameObject nextButton;
    public GameObject restartButton;

    public Text totalEarningTxt;
    public Text timeTxt;

    int levelpref;

    public AudioSource source;
    public AudioClip clip;

    private void Awake()
    {
        levelpref = PlayerPrefs.GetInt("Level");//for all levels      
    }

    void Start () {

        Time.timeScale = 1;
        if (PlayerPrefs.GetString("GameOver") == "LevelComplete")
        {
            GoogleAnalytics.instance.LogScreen("LevelComplete");
            // The next level is unlocked only after clearing the highest unlocked level, so
            // replaying an older level never moves it further; 10 is the last level.
            if (PlayerPrefs.GetInt("UnlockedLevel") == PlayerPrefs.GetInt("Level") && PlayerPrefs.GetInt("Level") < 10)
            {
                PlayerPrefs.SetInt("UnlockedLevel", PlayerPrefs.GetInt("UnlockedLevel") + 1);
            }

            // Levels below 10 get an enabled, fully opaque next button, while level 10 gets it
            // disabled at half alpha.
            if (PlayerPrefs.GetInt("Level") < 10)
            {
                nextButton.GetComponent<Button>().interactable = true;
                nextButton.GetComponent<bubbleEffect>().enabled = true;
                nextButton.GetComponent<Image>().color = Color.white;
                levelComplete.SetActive(true);
            }

            if (PlayerPrefs.GetInt("Level") == 10)
            {
                    levelComplete.SetActive(true);
                    nextButton.GetComponent<Button>().interactable = false;
                    nextButton.GetComponent<Image>().color = new Color(1f, 1f, 1f, .5f);
                    nextButton.GetComponent<bubbleEffect>().enabled = false;
            }
        }


        // These checks are independent of each other. A string that matches none of the three
        // shows no panel but still credits the earning below.
        if (PlayerPrefs.GetString("GameOver") == "TimeUp")
        {
            GoogleAnalytics.instance.LogScreen("Time Up");
            restartButton.GetComponent<bubbleEffect>().enabled = true;
            timeUp.SetActive(true);
        }


        if (PlayerPrefs.GetString("GameOver") == "Crash")
        {
            GoogleAnalytics.instance.LogScreen("Game Failed");
            restartButton.GetComponent<bubbleEffect>().enabled = true;
            crash.SetActive(true);
        }
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // Runs on every load of this scene, so each visit adds Earning to the total once; Earning
        // itself is not cleared here.
        PlayerPrefs.SetInt("TotalEarning", PlayerPrefs.GetInt("TotalEarning") + PlayerPrefs.GetInt("Earning"));


        timeTxt.text = PlayerPrefs.GetInt("Time") + " Sec";
        totalEarningTxt.text = "$ " + PlayerPrefs.GetInt("Earning");
    }

	/// <summary>
	/// Escape returns to level selection, loading it asynchronously.
	/// </summary>
	void Update () {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            source.PlayOneShot(clip, 1f);
            SceneManager.LoadSceneAsync("Level Selection");
        }
    }

    /// <summary>
    /// At level 10 nothing loads on any platform, which matches the disabled button that Start
    /// sets.
    /// </summary>
    public void NextBtnFun()
    {
        source.PlayOneShot(clip, 1f);
        // Other platforms show no ads. Players with "Purchasing" set to 1 skip the ads.
        if (Application.platform == RuntimePlatform.Android)
        {
            if(PlayerPrefs.GetInt("Purchasing", 0) == 1)
            {
                if (PlayerPrefs.GetInt("Level") < 10)
                {
                    SceneManager.LoadScene("Level Selection");
                    // LoadScene finishes on the next frame, so this write after it still runs
                    // before the scene switch.
                    PlayerPrefs.SetInt("ShowRateUsPanel", 1);
                }
            }
            else
            {

                // The interstitial is requested just before the scene load in the same step.
                AdmobScript.instance.showInterstitial();
                if (PlayerPrefs.GetInt("Level") < 10)
                {
                    SceneManager.LoadScene("Level Selection");
                    PlayerPrefs.SetInt("ShowRateUsPanel", 1);
                }

            }
        }
        else if (PlayerPrefs.GetInt("Level") < 10)
        {
            SceneManager.LoadScene("Level Selection");
            PlayerPrefs.SetInt("ShowRateUsPanel", 1);
        }
    }
    public void RestartBtnFun()
    {
        source.PlayOneShot(clip, 1f);
        // The loading panel is turned on first so it is visible while GamePlay reloads.
        loading.SetActive(true);
        if (Application.platform == RuntimePlatform.Android)
        {
            if (PlayerPrefs.GetInt("Purchasing", 0) == 1)
            {
                SceneManager.LoadScene("GamePlay");
            }
            else
            {
                // The ad call comes right before the load in the same step.
                UnityAdsHelper.ShowAd();
                SceneManager.LoadScene("GamePlay");
            }
        }
        else
        {
            SceneManager.LoadScene("GamePlay");
        }
            

    }
    public void HomeBtnFun()
    {
        source.PlayOneShot(clip, 1f);
        loading.SetActive(true);
        // Returns to vehicle selection with the loading panel shown.
        SceneManager.LoadScene("Vehicle Selection");
    }
}

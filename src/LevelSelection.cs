/*
 * Runs the level selection screen. Awake reads the highest unlocked level from PlayerPrefs,
 * seeding it to 1 on first run. It may schedule the rate-us panel and reveals the buttons of
 * unlocked levels. LoadLevel records the picked level and sets isLevelSelect only when that level
 * is unlocked; Play checks both, stores the choice under "Level" and loads GamePlay, so LoadLevel
 * must be called before Play. Escape closes the flagged rate-us panel, otherwise it returns to
 * Vehicle Selection.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelSelection : MonoBehaviour
{
    public static LevelSelection instance;
    public GameObject loading;
    public GameObject rateUs;
    public GameObject scrollHand;
    public GameObject textHolder;
    public string[] messages;
    public Button[] levelButton;
    int unlockLevelNum;
    int levelNumber;
    public AudioClip click;
    AudioSource source;
    bool isRateUS;
    bool isLevelSelect;
    int number;
    private void Awake()
     {
         //Analytics to check the gameplay
         GoogleAnalytics.instance.LogScreen("Level Selection");
         instance = this;
         isLevelSelect = false;
         // A missing key reads as 0, so the first visit stores 1 and level 1 starts unlocked.
         if (PlayerPrefs.GetInt("UnlockedLevel") == 0)
         {
             PlayerPrefs.SetInt("UnlockedLevel", 1);
             unlockLevelNum = PlayerPrefs.GetInt("UnlockedLevel");
         }
         else
             unlockLevelNum = PlayerPrefs.GetInt("UnlockedLevel");
 
         // The ShowRateUsPanel flag is cleared below, so it is acted on once each time it is set.
         // With RateUs 0 the panel shows; with RateUs 1 it shows only on an even unlocked level,
         // e.g. 4 shows and 5 does not; other values never show it.
         if (PlayerPrefs.GetInt("ShowRateUsPanel",0) == 1)
         {
             if (PlayerPrefs.GetInt("RateUs", 0) == 0)
             {
                 Invoke("RateUsPanelShow", 0.5f);
                 isRateUS = true;
             }
             else if (PlayerPrefs.GetInt("RateUs", 0) == 1 && (unlockLevelNum % 2 == 0))
             {
                 Invoke("RateUsPanelShow", 0.5f);
                 isRateUS = true;
             }
             PlayerPrefs.SetInt("ShowRateUsPanel",0);
         }
         unlockLevels(unlockLevelNum);
     }
 
     void Start()
     {
         Time.timeScale = 1;
         Screen.sleepTimeout = SleepTimeout.NeverSleep;
         if (PlayerPrefs.GetInt("ScrollHand", 0) == 0)
         {
             scrollHand.SetActive(true);
         }
         levelNumber = 1;
         source = GetComponent<AudioSource>();
     }
 
     public void Hidehand()
     {
         scrollHand.SetActive(false);
         PlayerPrefs.SetInt("ScrollHand", 1);
     }
 
     void Update()
     {
         //Its is the script for excape button.
         if (Input.GetKeyDown(KeyCode.Escape) && isRateUS)
         {
             source.PlayOneShot(click);
             rateUs.SetActive(false);
             isRateUS = false;
         }
         else if (Input.GetKeyDown(KeyCode.Escape) && !isRateUS)
         {
             source.PlayOneShot(click);
             loading.SetActive(true);
             SceneManager.LoadSceneAsync("Vehicle Selection");
         }
     }
    public void Click()
    {
        source.PlayOneShot(click);
    }
    public void Later()
    {
        Click();
        rateUs.SetActive(false);
        isRateUS = false;
    }
    void RateUsPanelShow()
    {
        rateUs.SetActive(true);
        CancelInvoke("RateUsPanelShow");
    }
 
     //Its the function used to show the unlocked levels from the save file
     void unlockLevels(int num)
     {
         for (int i = 0; i < num; i++)
         {
             levelButton[i].transform.GetChild(1).gameObject.SetActive(false);
             levelButton[i].transform.GetChild(2).gameObject.SetActive(true);
         }
     }
    // function to select the level
    public void LoadLevel(int levelNum)
    {
        number = levelNum;

        // Turns BubbleFast off on every button so only the picked unlocked one gets it back below.
        for (int i = 0; i < levelButton.Length; i++)
        {
            levelButton[i].GetComponent<BubbleFast>().enabled = false;
        }

        // levelNum is 1-based, so level 3 uses levelButton[2]. A locked pick shows messages[1] and
        // leaves isLevelSelect as it was.
        if (unlockLevelNum >= levelNum)
        {
            isLevelSelect = true;
            textHolder.GetComponent<Typing1>().Typer(messages[0], 1);
            levelButton[levelNum - 1].GetComponent<BubbleFast>().enabled = true;
            levelButton[levelNum - 1].transform.GetChild(2).GetChild(0).GetComponent<ObjectRotation>().enabled = true;
        }
        else
        {
            textHolder.GetComponent<Typing1>().Typer(messages[1], 1);
        }
    }

    // function back button load the previous scene
    public void BackButton()
    {
        source.PlayOneShot(click);
        loading.SetActive(true);
        SceneManager.LoadScene("Vehicle Selection");
    }

    //function to paly the scene
    public void Play()
    {
        source.PlayOneShot(click);
        // number starts at 0 and isLevelSelect false, so Play before any LoadLevel shows
        // messages[2]; a locked last pick fails the first check.
        if (unlockLevelNum >= number && isLevelSelect)
        {
            loading.SetActive(true);
            PlayerPrefs.SetInt("Level", number);
            SceneManager.LoadScene("GamePlay");
        }
        else
        {
            textHolder.GetComponent<Typing1>().Typer(messages[2], 1);
        }
    }
    //Rate US button to provide the ability to user to give review to your game 
    public void RateUs()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.citybus");
        Click();
    }
    //more games button
    public void MoreApps()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
        Click();
    }
}

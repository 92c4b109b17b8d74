using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Main menu with an exit dialog, store links and Play, which may show an interstitial first.
/// </summary>
public class MainMenu : MonoBehaviour
{
    public GameObject exitdlg;
    public GameObject loading;
    AudioSource source;
    public AudioClip click;
    bool isExit;
    void Start()
    {
        // The click sound uses the main camera's AudioSource, so that camera must have one.
        source = Camera.main.GetComponent<AudioSource>();
    }

    void Update()
    {
        //This script is for setting up a escape button for game exit
        if (Input.GetKeyDown(KeyCode.Escape) && !isExit)
        {
            exitdlg.SetActive(true);
            isExit = true;
            Click();

        }
        else if (Input.GetKeyDown(KeyCode.Escape) && isExit)
        {
            exitdlg.SetActive(false);
            isExit = false;
            Click();

        }
    }
    //Function to exit the game
    public void Yes()    
    {
        Click();
        Application.Quit();
    }
        
    //Function to close the pop-up window
    public void No()
    {
        exitdlg.SetActive(false);
        isExit = false;
        Click();
    }
        //Function to redirect to the Google play store page so user can review the game
    public void RateUs()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.citybus");
        Click();
    }
     //Function to redirect to the developer page so user can see other quality games
    public void MoreApps()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
        Click();
    }
    // Click sound effect script attached to the buttons
    public void Click()
    {
        source.PlayOneShot(click);
    }
    public void Play()
    {
        Click();
        loading.SetActive(true);

        //This script has for your game ads placement if android device is running
        if (Application.platform == RuntimePlatform.Android)
        {
            
            // Purchasing is set to 1 by the remove ads purchase, and then the interstitial is
            // skipped.
            if (PlayerPrefs.GetInt("Purchasing", 0) == 1)
            {
                SceneManager.LoadScene("Vehicle Selection");
            }
            else
            {
                AdmobScript.instance.showInterstitial();
                // The scene change is delayed 2 seconds after the interstitial is requested.
                Invoke("LoadAds", 2f); 
            }
        }
        else
        {
            SceneManager.LoadScene("Vehicle Selection");
        }
    }


    //After the run of this script it moves the loading scene
    void LoadAds()
    {
        SceneManager.LoadScene("Vehicle Selection");
    }
}

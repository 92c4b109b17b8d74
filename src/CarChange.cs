/*
 * Runs the vehicle selection screen. One car from carList is shown at a time, together with its
 * price and detail objects. Ownership is kept in PlayerPrefs as the Vehicle1..Vehicle6 flags, next
 * to the TotalEarning balance. Each Update rebuilds the counter text, the arrow visibility and the
 * lock state from those prefs, so a purchase or a cash credit shows on the next frame with no
 * separate refresh call. Buy goes through showDialogs, which either spends the price in
 * unlockFunction or flashes the insufficient cash popup. NextBtnFun stores the chosen vehicle as a
 * 1-based Vehicle pref and loads the level selection scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class CarChange : MonoBehaviour {

    /// <summary>
    /// True while the shown vehicle is unowned. Buy only acts when it is true and NextBtnFun only
    /// when it is false. Update recomputes it every frame through setLocks and LocksFree.
    /// </summary>
    bool isLocked;

    public Text totalEarningTxt;
    public Text velNum;
    public Vector3 cameraOffset;
    /// <summary>
    /// Index into carList, Car_Prices and car_details. The arrows change it by one, and the prefs
    /// use it plus one, so index 1 maps to Vehicle2 and Vehicle2Price.
    /// </summary>
    public int activeObjectIdx;

    public GameObject rightButton;
    public GameObject exitdlg;
    public GameObject buybtn;
    public GameObject locksprite;
    public GameObject playBtn;
    public GameObject leftButton;
    public GameObject[] carList;

    /// <summary>
    /// Prices cover indices 1 to 5 only; index 0 needs none because Start always marks Vehicle1 as
    /// owned.
    /// </summary>
    public int Vehicle2Price;
    public int Vehicle3Price;
    public int Vehicle4Price;
    public int Vehicle5Price;
    public int Vehicle6Price;

    public GameObject insuficientCash;
    /// <summary>
    /// Indexed in step with carList, so both arrays need at least carList.Length entries for
    /// setAllGameObjectFalse.
    /// </summary>
    public Transform[] Car_Prices;
    public Transform[] car_details;
    public GameObject loading;
    public GameObject freecashdlg;

    public AudioClip click;
     AudioSource source;


    private void Start() {

        GoogleAnalytics.instance.LogScreen("Vehicle Selection");
        AudioListener.volume = 1;        
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Time.timeScale = 1;
        isLocked = false;
        // Click plays through this source, so Click must not run before Start has assigned it.
        source = Camera.main.GetComponent<AudioSource>();
        totalEarningTxt.text = "" + PlayerPrefs.GetInt("TotalEarning") + " $";
        // Written on every load, so the first vehicle is always owned and never shows the buy
        // button.
        PlayerPrefs.SetInt("Vehicle1", 1);
    }

    private void Update() {

        // The total shown is the length of carList.
        velNum.text = (activeObjectIdx + 1).ToString() + "/" + carList.Length.ToString();
        // Read again every frame, so purchases and ShowAds credits appear without a separate
        // refresh.
        totalEarningTxt.text = "" + PlayerPrefs.GetInt("TotalEarning") + " $";

        setLeftRightButtons(activeObjectIdx, 0, (carList.Length - 1));
       
        // setLocks runs before LocksFree and each resets isLocked first, so for indices 0..5 the
        // lock state and button visibility follow the saved ownership flag of the current vehicle
        // on every frame.
        setLocks();
        LocksFree();

        if (Input.GetKeyDown(KeyCode.Escape)) {
            SceneManager.LoadScene("Main Menu");
            Click();
        }
    }
    /// <summary>
    /// Relies on Update hiding the left arrow at index 0 so the decrement never goes below zero. It
    /// then hides every car and shows only the new one with its price and details.
    /// </summary>
    public void LeftFun() {
        Click();
        activeObjectIdx--;
        setAllGameObjectFalse(carList);
        setGameObjectActive(carList, activeObjectIdx);
       

    }
    public void Back() {
        Click();
        SceneManager.LoadScene("Main Menu");
    }
    /// <summary>
    /// Relies on Update hiding the right arrow at the last index, which keeps the increment inside
    /// carList.
    /// </summary>
    public void RightFun() {
        Click();
        activeObjectIdx++;
        setAllGameObjectFalse(carList);
        setGameObjectActive(carList, activeObjectIdx);
       
    }

    /// <summary>
    /// The checks run in order, so with a single car (min and max both 0) the last branch wins:
    /// right is hidden and left is shown. With five cars, index 2 shows both arrows, index 0 shows
    /// only right and index 4 shows only left.
    /// </summary>
    void setLeftRightButtons(int number, int min, int max) {

        if (number != min && number != max) {
            rightButton.SetActive(true);
            leftButton.SetActive(true);
        }
        if (number == min) {
            rightButton.SetActive(true);
            leftButton.SetActive(false);
        }
        if (number == max) {
            rightButton.SetActive(false);
            leftButton.SetActive(true);
        }
    }

    /// <summary>
    /// Buys only when the index is 1 to 5, the balance covers that price and the vehicle is
    /// unowned. Every other case, including index 0 or any index past 5, shows the insufficient
    /// cash popup, punches the scale of its first child over one second and hides it after 2.5
    /// seconds.
    /// </summary>
    void showDialogs() {
        if (activeObjectIdx == 1 && PlayerPrefs.GetInt("TotalEarning") >= Vehicle2Price && PlayerPrefs.GetInt("Vehicle2") == 0) {
            unlockFunction();
        } else if (activeObjectIdx == 2 && PlayerPrefs.GetInt("TotalEarning") >= Vehicle3Price && PlayerPrefs.GetInt("Vehicle3") == 0) {
            unlockFunction();
        } else if (activeObjectIdx == 3 && PlayerPrefs.GetInt("TotalEarning") >= Vehicle4Price && PlayerPrefs.GetInt("Vehicle4") == 0) {
            unlockFunction();
        } else if (activeObjectIdx == 4 && PlayerPrefs.GetInt("TotalEarning") >= Vehicle5Price && PlayerPrefs.GetInt("Vehicle5") == 0) {
            unlockFunction();
        } else if (activeObjectIdx == 5 && PlayerPrefs.GetInt("TotalEarning") >= Vehicle6Price && PlayerPrefs.GetInt("Vehicle6") == 0) {
            unlockFunction();
        } else {
            insuficientCash.SetActive(true);
            iTween.PunchScale(insuficientCash.transform.GetChild(0).gameObject, iTween.Hash("x", 1f, "y", 1f, "time", 1f));
            // Invoke finds the method by its name string, so renaming Wait would leave the popup
            // showing.
            Invoke("Wait", 2.5f);
        }
    }


    /// <summary>
    /// Checks the balance again, deducts the price and sets the ownership flag. Example: a balance
    /// of 3000 with Vehicle3Price 2500 at index 2 leaves 500 and sets Vehicle3 to 1. The isLocked
    /// value set here is overwritten on the next Update, where LocksFree sees the new flag and
    /// shows the play button.
    /// </summary>
    void unlockFunction() {
        if (activeObjectIdx == 1 && PlayerPrefs.GetInt("TotalEarning") >= Vehicle2Price) {
            PlayerPrefs.SetInt("TotalEarning", PlayerPrefs.GetInt("TotalEarning") - Vehicle2Price);
            PlayerPrefs.SetInt("Vehicle2", 1);
            isLocked = true;
        }
        if (activeObjectIdx == 2 && PlayerPrefs.GetInt("TotalEarning") >= Vehicle3Price) {
            PlayerPrefs.SetInt("TotalEarning", PlayerPrefs.GetInt("TotalEarning") - Vehicle3Price);
            PlayerPrefs.SetInt("Vehicle3", 1);
            isLocked = true;
        }
        if (activeObjectIdx == 3 && PlayerPrefs.GetInt("TotalEarning") >= Vehicle4Price) {
            PlayerPrefs.SetInt("TotalEarning", PlayerPrefs.GetInt("TotalEarning") - Vehicle4Price);
            PlayerPrefs.SetInt("Vehicle4", 1);
            isLocked = true;
        }
        if (activeObjectIdx == 4 && PlayerPrefs.GetInt("TotalEarning") >= Vehicle5Price) {
            PlayerPrefs.SetInt("TotalEarning", PlayerPrefs.GetInt("TotalEarning") - Vehicle5Price);
            PlayerPrefs.SetInt("Vehicle5", 1);
            isLocked = true;
        }
        if (activeObjectIdx == 5 && PlayerPrefs.GetInt("TotalEarning") >= Vehicle6Price) {
            PlayerPrefs.SetInt("TotalEarning", PlayerPrefs.GetInt("TotalEarning") - Vehicle6Price);
            PlayerPrefs.SetInt("Vehicle6", 1);
            isLocked = true;
        }
    }


    public void Click() {
        source.PlayOneShot(click, 1f);
    }


    public void ShowFreeCashDlg() {
        freecashdlg.SetActive(true);
        Click();
    }
  

    /// <summary>
    /// Only indices 0..5 are checked here, so any later index keeps isLocked false from the reset
    /// above.
    /// </summary>
    void setLocks() {
        // For an index from 0 to 5 whose flag is 0, this shows the buy button and lock sprite and
        // hides play.
        isLocked = false;

        if (activeObjectIdx == 0 && PlayerPrefs.GetInt("Vehicle1") == 0) {
            isLocked = true;
            buybtn.SetActive(true);
            playBtn.SetActive(false);
            locksprite.SetActive(true);
        }

        if (activeObjectIdx == 1 && PlayerPrefs.GetInt("Vehicle2") == 0) {
            isLocked = true;
            buybtn.SetActive(true);
            playBtn.SetActive(false);
            locksprite.SetActive(true);
        }

        if (activeObjectIdx == 2 && PlayerPrefs.GetInt("Vehicle3") == 0) {
            isLocked = true;
            buybtn.SetActive(true);
            playBtn.SetActive(false);
            locksprite.SetActive(true);
        }

        if (activeObjectIdx == 3 && PlayerPrefs.GetInt("Vehicle4") == 0) {
            isLocked = true;
            buybtn.SetActive(true);
            playBtn.SetActive(false);
            locksprite.SetActive(true);
        }

        if (activeObjectIdx == 4 && PlayerPrefs.GetInt("Vehicle5") == 0) {
            isLocked = true;
            buybtn.SetActive(true);
            playBtn.SetActive(false);
            locksprite.SetActive(true);
        }

        if (activeObjectIdx == 5 && PlayerPrefs.GetInt("Vehicle6") == 0) {
            isLocked = true;
            buybtn.SetActive(true);
            playBtn.SetActive(false);
            locksprite.SetActive(true);
        }
    }


    /// <summary>
    /// Runs after setLocks and starts from isLocked true, so its result is the one that stands for
    /// the frame. Only a shown index from 0 to 5 whose flag is 1 ends unlocked. For an index past
    /// 5, isLocked stays true, and neither function touches the buttons.
    /// </summary>
    void LocksFree() {
        isLocked = true;
        if (activeObjectIdx == 0 && PlayerPrefs.GetInt("Vehicle1") == 1) {
            isLocked = false;
            buybtn.SetActive(false);
            playBtn.SetActive(true);
            locksprite.SetActive(false);
        }

        if (activeObjectIdx == 1 && PlayerPrefs.GetInt("Vehicle2") == 1) {
            isLocked = false;
            buybtn.SetActive(false);
            playBtn.SetActive(true);
            locksprite.SetActive(false);
        }

        if (activeObjectIdx == 2 && PlayerPrefs.GetInt("Vehicle3") == 1) {
            isLocked = false;
            buybtn.SetActive(false);
            playBtn.SetActive(true);
            locksprite.SetActive(false);
        }

        if (activeObjectIdx == 3 && PlayerPrefs.GetInt("Vehicle4") == 1) {
            isLocked = false;
            buybtn.SetActive(false);
            playBtn.SetActive(true);
            locksprite.SetActive(false);
        }

        if (activeObjectIdx == 4 && PlayerPrefs.GetInt("Vehicle5") == 1) {
            isLocked = false;
            buybtn.SetActive(false);
            playBtn.SetActive(true);
            locksprite.SetActive(false);
        }

        if (activeObjectIdx == 5 && PlayerPrefs.GetInt("Vehicle6") == 1) {
            isLocked = false;
            buybtn.SetActive(false);
            playBtn.SetActive(true);
            locksprite.SetActive(false);
        }

    }


    /// <summary>
    /// Loops to mlist.Length but indexes carList, Car_Prices and car_details directly, so each of
    /// them must hold at least that many entries.
    /// </summary>
    void setAllGameObjectFalse(GameObject[] mlist) {
        for (int i = 0; i < mlist.Length; i++) {
            carList[i].SetActive(false);
            Car_Prices[i].gameObject.SetActive(false);
            car_details[i].gameObject.SetActive(false);

        }
    }
    /// <summary>
    /// n must be a valid index in all three arrays. It is the value LeftFun or RightFun just
    /// stepped to.
    /// </summary>
    void setGameObjectActive(GameObject[] mlist, int n) {
        carList[n].SetActive(true);
        Car_Prices[n].gameObject.SetActive(true);
        car_details[n].gameObject.SetActive(true);
    }

    public void Buy() {
        Click();
        // Only an unowned vehicle opens the purchase flow; pressing Buy on an owned one only plays
        // the click.
        if (isLocked) showDialogs();
    }
    public void NextBtnFun() {
        Click();
        if (!isLocked) {
            // Stored 1-based. GameManager subtracts one to pick from its vehicles array, so the
            // order of carList must match that array.
            PlayerPrefs.SetInt("Vehicle", activeObjectIdx + 1);
            SceneManager.LoadScene("Level Selection");
        }
    }
    void Wait() {
        insuficientCash.SetActive(false);
    }
    /// <summary>
    /// 250 is credited as soon as ShowAd is called, whether or not the ad is watched, and only on
    /// Android.
    /// </summary>
    public void ShowAds() {
        // The ad call and the credit happen in the same step; the new balance appears through the
        // text refresh in Update.
        if (Application.platform == RuntimePlatform.Android) {
            UnityAdsHelper.ShowAd();
            PlayerPrefs.SetInt("TotalEarning", PlayerPrefs.GetInt("TotalEarning") + 250);
        }
    }   


}

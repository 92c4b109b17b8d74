/*
 * Lets the player pick low, medium or high graphics quality. Start applies the saved "Settings"
 * value 0, 1 or 2 to QualitySettings and shows the matching tick. Each click handler applies and
 * saves one level with the same tick pattern. The dialog keeps its scene state until crosCLK
 * closes it and stores QSetting.
 */
using UnityEngine.UI;
using UnityEngine;

public class Quality : MonoBehaviour
{
    public GameObject qualityDlg;
    public GameObject lowTick;
    public GameObject mediumTick;
    public GameObject highTick;


    /// <summary>
    /// Once crosCLK has stored QSetting 1, the dialog starts hidden on later loads.
    /// </summary>
    void Awake()
    {
        if (PlayerPrefs.GetInt("QSetting") == 1)
        {
            qualityDlg.SetActive(false);
        }
    }

    void Start()
    {
        // A missing key reads as 0, so the first run gets low quality; values outside 0 to 2
        // change nothing.
        if (PlayerPrefs.GetInt("Settings") == 0)
        {
            lowTick.SetActive(true);
            mediumTick.SetActive(false);
            highTick.SetActive(false);
            QualitySettings.SetQualityLevel(0);
        }

        if (PlayerPrefs.GetInt("Settings") == 1)
        {
            lowTick.SetActive(false);
            mediumTick.SetActive(true);
            highTick.SetActive(false);
            QualitySettings.SetQualityLevel(1);
        }

        if (PlayerPrefs.GetInt("Settings") == 2)
        {
            lowTick.SetActive(false);
            mediumTick.SetActive(false);
            highTick.SetActive(true);
            QualitySettings.SetQualityLevel(2);
        }
    }

    public void qualitybtnClick()
    {
        qualityDlg.SetActive(true);
    }

    public void lowClick()
    {
        lowTick.SetActive(true);
        mediumTick.SetActive(false);
        highTick.SetActive(false);
        QualitySettings.SetQualityLevel(0);
        PlayerPrefs.SetInt("Settings", 0);
    }

    public void mediumClick()
    {
        lowTick.SetActive(false);
        mediumTick.SetActive(true);
        highTick.SetActive(false);
        QualitySettings.SetQualityLevel(1);
        PlayerPrefs.SetInt("Settings", 1);
    }

    public void highClick()
    {
        lowTick.SetActive(false);
        mediumTick.SetActive(false);
        highTick.SetActive(true);
        QualitySettings.SetQualityLevel(2);
        PlayerPrefs.SetInt("Settings", 2);
    }

    public void crosCLK()
    {

        qualityDlg.SetActive(false);
        PlayerPrefs.SetInt("QSetting", 1);
    }

}

// Stand-ins for the plug-ins that the game's scripts call: the minimap's icon (bl_IconItem), and the ad and
// analytics SDKs (AdmobScript, UnityAdsHelper, GoogleAnalytics), which print what they would show or log.
using UnityEngine;

// The minimap icon of the object it sits on; the latest to appear is the current target's.
public class bl_IconItem : MonoBehaviour
{
    public static bl_IconItem instance;

    void Awake()
    {
        instance = this;
    }

    public void DestroyIcon(bool inmediate)
    {
        Destroy(this);
    }
}

public class AdmobScript
{
    public static AdmobScript instance = new AdmobScript();

    public void showInterstitial()
    {
        Debug.Log("Ad: interstitial shown");
    }
}

public static class UnityAdsHelper
{
    public static void ShowAd()
    {
        Debug.Log("Ad: video shown");
    }
}

public class GoogleAnalytics
{
    public static GoogleAnalytics instance = new GoogleAnalytics();

    public void LogScreen(string title)
    {
        Debug.Log("Analytics: screen " + title);
    }
}

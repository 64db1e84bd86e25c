using System;
using System.Collections;
using UnityEngine;
using AdNetwork;

/// <summary>
/// Interstitials and rewarded videos through the ad network. The static members reach this object
/// through inst, which is set in Awake.
/// </summary>
public class Advertising : MonoBehaviour
{
    [SerializeField] float timeBooster = 30f;

    static Advertising inst;

    void Awake()
    {
        inst = this;
    }

    public static bool AdsIsLoad()
    {
        return Ads.IsRewardedVideoReady();
    }

    public static void ShowInterstitial()
    {
        if (Ads.IsInterstitialReady())
        {
            Ads.ShowInterstitial();
        }
    }

    /// <summary>
    /// reward runs only once the video has been watched.
    /// </summary>
    public static void ShowVideoForReward(Action reward)
    {
        if (AdsIsLoad())
        {
            Ads.ShowRewardedVideo(reward);
        }
    }

    public static void ShowVideoForBooster(Action start, Action end, Transform icon)
    {
        ShowVideoForReward(() => inst.StartCoroutine(inst.RunBooster(start, end, icon)));
    }

    IEnumerator RunBooster(Action start, Action end, Transform icon)
    {
        start();
        icon.gameObject.SetActive(true);

        yield return new WaitForSeconds(timeBooster);

        end();
        icon.gameObject.SetActive(false);
    }
}

using System;
using System.Collections;
using System.Collections.Generic;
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

    // The running booster of each icon, with its end callback.
    Dictionary<Transform, (Coroutine run, Action end)> boosters = new Dictionary<Transform, (Coroutine run, Action end)>();

    void Awake()
    {
        inst = this;
    }

    /// <summary>
    /// A booster ends with the scene that started it.
    /// </summary>
    void OnDestroy()
    {
        foreach ((Coroutine run, Action end) booster in boosters.Values)
        {
            booster.end();
        }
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

    /// <summary>
    /// A booster started again while it runs lasts its full time from the latest start.
    /// </summary>
    public static void ShowVideoForBooster(Action start, Action end, Transform icon)
    {
        ShowVideoForReward(() =>
        {
            if (inst.boosters.TryGetValue(icon, out (Coroutine run, Action end) running))
            {
                inst.StopCoroutine(running.run);
            }
            inst.boosters[icon] = (inst.StartCoroutine(inst.RunBooster(start, end, icon)), end);
        });
    }

    IEnumerator RunBooster(Action start, Action end, Transform icon)
    {
        start();
        icon.gameObject.SetActive(true);

        yield return new WaitForSeconds(timeBooster);

        end();
        icon.gameObject.SetActive(false);
        boosters.Remove(icon);
    }
}

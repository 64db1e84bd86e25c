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

    // The running booster of each icon and its end callback.
    Dictionary<Transform, Coroutine> boosters = new Dictionary<Transform, Coroutine>();
    Dictionary<Transform, Action> ends = new Dictionary<Transform, Action>();

    void Awake()
    {
        inst = this;
    }

    /// <summary>
    /// A booster ends with the scene that started it.
    /// </summary>
    void OnDestroy()
    {
        foreach (Action end in ends.Values)
        {
            end();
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
            if (inst.boosters.TryGetValue(icon, out Coroutine running))
            {
                inst.StopCoroutine(running);
            }
            inst.ends[icon] = end;
            inst.boosters[icon] = inst.StartCoroutine(inst.RunBooster(start, end, icon));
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
        ends.Remove(icon);
    }
}

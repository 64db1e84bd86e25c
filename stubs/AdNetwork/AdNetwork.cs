// Stand-in for the ad network (not a real SDK): an interstitial and a rewarded video each load 1 s
// of game time after the start and again 1 s after one of their kind has been shown; a shown
// rewarded video counts as watched to its end on the next frame.
using System;
using UnityEngine;

namespace AdNetwork
{
    public static class Ads
    {
        static float interstitialLoaded = 1f, rewardedVideoLoaded = 1f;

        public static bool IsInterstitialReady() => Time.time >= interstitialLoaded;

        public static bool IsRewardedVideoReady() => Time.time >= rewardedVideoLoaded;

        public static void ShowInterstitial()
        {
            Debug.Log("Ad: interstitial shown");
            interstitialLoaded = Time.time + 1f;
        }

        /// <summary>onWatched runs once the video has been watched to its end.</summary>
        public static void ShowRewardedVideo(Action onWatched)
        {
            Debug.Log("Ad: rewarded video shown");
            rewardedVideoLoaded = Time.time + 1f;
            Engine.NextFrame(() =>
            {
                Debug.Log("Ad: rewarded video watched");
                onWatched();
            });
        }
    }
}

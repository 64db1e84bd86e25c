// Stand-in for the ad network (not a real SDK): it always has an interstitial and a rewarded video
// ready; a shown rewarded video counts as watched to its end on the next frame.
using System;
using UnityEngine;

namespace AdNetwork
{
    public static class Ads
    {
        public static bool IsInterstitialReady() => true;

        public static bool IsRewardedVideoReady() => true;

        public static void ShowInterstitial()
        {
            Debug.Log("Ad: interstitial shown");
        }

        /// <summary>onWatched runs once the video has been watched to its end.</summary>
        public static void ShowRewardedVideo(Action onWatched)
        {
            Debug.Log("Ad: rewarded video shown");
            Engine.NextFrame(() =>
            {
                Debug.Log("Ad: rewarded video watched");
                onWatched();
            });
        }
    }
}

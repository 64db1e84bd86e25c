/*
 * Starts one of three ad-gated boosters and hides their icons. StartBooster maps a string key to a
 * multiplier on a static field of another class. It hands Advertising.ShowVideoForBooster a
 * callback that applies the boost and deactivates this GameObject, a callback that puts the
 * multiplier back to 1, and the matching icon. It then raises a per-booster counter and sends it
 * as a GameAnalytics design event. Icons are picked by child index 0, 1 and 2 under
 * holderIconBoosters, so that child order must match the three cases.
 */
using UnityEngine;

public class Boosters : MonoBehaviour
{
    [SerializeField]
    private Transform holderIconBoosters;

    /// <summary>
    /// Deactivates every child of holderIconBoosters, whatever their count.
    /// </summary>
    public void HideIcons()
    {
        for(int i=0;i<holderIconBoosters.childCount;i++)
        {
            holderIconBoosters.GetChild(i).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// A key matching no case does nothing. For a matched key, the counter and event are sent right
    /// after the ad call, not from inside its callbacks.
    /// </summary>
    public void StartBooster(string typeBooster)
    {
        switch(typeBooster)
        {
            case "damage":
                // Damage uses multiplier 5 while active, and the reset callback restores it to 1.
                Advertising.ShowVideoForBooster(() => { Projectile.attackBooster = 5; gameObject.SetActive(false); }, () => { Projectile.attackBooster = 1; }, holderIconBoosters.GetChild(0));
                AnalyticsHandler.countActivateBoosters[0]++;
                GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Booster_damageUp", AnalyticsHandler.countActivateBoosters[0]);
                break;

            case "firerite":
                print("knnkn");
                Advertising.ShowVideoForBooster(() => { Spaceship.rateFireBooster = 10; gameObject.SetActive(false); },() => { Spaceship.rateFireBooster = 1; },holderIconBoosters.GetChild(1));
                AnalyticsHandler.countActivateBoosters[1]++;
                GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Booster_rageMode", AnalyticsHandler.countActivateBoosters[1]);
                break;

            case "money":
                Advertising.ShowVideoForBooster(() => { EnemyShip.coinsBooster = 5; gameObject.SetActive(false); }, () => { EnemyShip.coinsBooster = 1; }, holderIconBoosters.GetChild(2));
                AnalyticsHandler.countActivateBoosters[2]++;
                GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Booster_moneyUp", AnalyticsHandler.countActivateBoosters[2]);
                break;
        }
    }

    private void ShowIconBooster(int i)
    {
        holderIconBoosters.GetChild(i).gameObject.SetActive(true);
    }
}

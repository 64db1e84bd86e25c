/*
 * Drives the game's panels and HUD. Each frame it mirrors Hangar's static coin count and level
 * into text. It fills the ship shop and the ten-slot wave strip. It runs a four-track upgrade shop
 * that reads and changes static multipliers on Projectile, Spaceship, Hangar and EnemyShip. Each
 * purchase prices its tier from levelsUpgrades, deducts Hangar.coins, adds to AnalyticsHandler's
 * spend counter, reports to GameAnalytics and redraws the panel. The reward panel stores its coin
 * amounts only in its own text fields and parses them back when the player collects, with the
 * tripled amount paid inside a rewarded-video callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;
using GameAnalyticsSDK;

public class UI : MonoBehaviour
{
    [SerializeField]
    private Hangar hangar;
    [SerializeField]
    private GameObject panelHangar, panelWaveProgress;
    [SerializeField]
    private TextMeshProUGUI txtCoins, txtLevel;
    [SerializeField]
    private Slider sliderLevelProgress;
    [SerializeField]
    private BtnAddShip[] btnsAddShip = new BtnAddShip[2];
    [SerializeField]
    private GameObject panelShopShips;
    [SerializeField]
    private GameObject panelUpgrade, panelBoosters;
    [SerializeField]
    private GameObject notifyUpgrade;
    [SerializeField]
    private PanelLevelUp panelLevelUp;
    [SerializeField]
    private Boosters boosters;
    [SerializeField]
    private GameObject panelReward;
    [SerializeField]
    private TextMeshProUGUI[] txtsCoinsReward;
    [Header("WAVES LEVELS HOLDER")]
    [SerializeField]
    private Image[] holdersNumberLevel;
    [SerializeField]
    private Sprite currWave, nextWave, prevWave, bossWave;

    [Header("FOR UPGRADE")]

    [SerializeField]
    private float priceUpgradeAttack = 800;
    [SerializeField]
    private float k_priceUpgradeAttack = 0.82f;
    [SerializeField]
    private float priceUpgradeRateFire = 800;
    [SerializeField]
    private float k_priceUpgradeRateFire = 0.80f;
    [SerializeField]
    private float priceLessUpgrade = 1000;
    [SerializeField]
    private float k_priceLessUpgrade = 0.90f;
    [SerializeField]
    private float priceUpgradeDrop = 1000;
    [SerializeField]
    private float k_priceUpgradeDrop = 0.90f;
    /// <summary>
    /// Index order is attack, fire rate, price discount, coin drop. It must match upgrades, prices,
    /// symbols and the order of the upgrade panel's children. Level 10 counts as maxed. Being
    /// static, it survives the scene reload in Restart.
    /// </summary>
    public static int[] levelsUpgrades = new int[4];

    /// <summary>
    /// The delegates read the static multipliers at call time, so the upgrade panel always shows
    /// current values rather than values captured at construction.
    /// </summary>
    Func<float>[] upgrades = new Func<float>[]
    {
        () => Projectile.attackUpgrade,
        () => Spaceship.rateFireUpgrade,
        () => Hangar.priceLessUpgrade,
        () => EnemyShip.coinsUpgrade
    };

    void Start()
    {
        panelHangar.SetActive(false);
        panelWaveProgress.SetActive(true);
        panelShopShips.SetActive(false);
        panelUpgrade.SetActive(false);
        panelBoosters.SetActive(false);
        panelLevelUp.gameObject.SetActive(false);
        panelReward.SetActive(false);
        boosters.HideIcons();
        UpdateNotifyUpgrade(Hangar.coins);
        // Enables the first add-ship button only when coins cover the price of the type-0 ship
        // level returned by CalculateCheapestShip for the current available count.
        UpdateAvailableButtons(Hangar.coins >= hangar.GetPriceShip(0, hangar.CalculateCheapestShip(0, hangar.GetCountAvailableShips())));
    }

    void Update()
    {
        // Rewritten every frame, so other code can change the statics without notifying this
        // component.
        txtCoins.text = Hangar.coins.ToString();
        txtLevel.text = Hangar.levelHangar.ToString();
    }

    public void Restart()
    {
        // Reloads the active scene; static state such as levelsUpgrades and Hangar.coins is not
        // reset by the load.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void SwitchMode()
    {
        // SwitchGameMode returns the mode just entered, and the two panels are shown mutually
        // exclusively from it.
        Hangar.GameMode mode = hangar.SwitchGameMode();
        if(mode == Hangar.GameMode.Hangar)
        {
            panelHangar.SetActive(true);
            panelWaveProgress.SetActive(false);
        }
        else
        {
            panelHangar.SetActive(false);
            panelWaveProgress.SetActive(true);
        }
    }

    /// <summary>
    /// Unlike the one-argument overload, this one also opens the ship shop for that type.
    /// </summary>
    public void AddShip(int typeShip, int lvlShip)
    {
        hangar.AddShip(typeShip, lvlShip);
        ShowMoreShips(typeShip);
    }

    public void AddShip(int typeShip)
    {
        hangar.AddShip(typeShip);
    }

    public void UpdateAvailableButtons(bool btnShip)
    {
        // Only the button at index 0 is affected.
        btnsAddShip[0].GetComponent<Button>().interactable = btnShip;
    }

    public void UpdateButtonAddShip(int typeShip, float price, int level, Sprite sprite)
    {
        // typeShip indexes btnsAddShip directly, so it must be within that array's length.
        btnsAddShip[typeShip].ChangeTextPrice(price);
        btnsAddShip[typeShip].ChangeTextLevel(level);
        btnsAddShip[typeShip].ChangeIcon(sprite);
    }

    public void ChangeSliderLevel(int maxValue, float value)
    {
        sliderLevelProgress.maxValue = maxValue;
        sliderLevelProgress.value = value;
    }

    public void ShowMoreShips(int typeShip)
    {
        panelShopShips.SetActive(true);
        panelShopShips.transform.GetChild(0).GetComponent<Animator>().SetTrigger(typeShip == 0 ? "RapidFire" : "Laser");
        // Shop items list ship levels from 1 upward (i + 1). Item i is available when i <= count.
        // With 3 available ships, count is 2, so items 0 to 2 (levels 1 to 3) are available and
        // item 3 is not.
        int count = hangar.GetCountAvailableShips()-1;
        for (int i = 0; i < panelShopShips.transform.GetChild(0).GetChild(0).childCount; i++)
        {
            ItemShopShips item = panelShopShips.transform.GetChild(0).GetChild(0).GetChild(i).GetComponent<ItemShopShips>();
            float price = hangar.GetPriceShip(typeShip, i + 1);
            Sprite sprite = hangar.GetSpriteShip(typeShip, i + 1);
            bool available = count >= i;
            item.UpdateView(price, available, sprite, typeShip);
        }
    }

    public void UpdateViewLevelsWaves(int currentWave)
    {
        // The strip shows the block of ten waves containing the current one. For wave 23, curr
        // becomes 2 and the slots read 21 to 30 with slot 2 current. For wave 30, 30 % 10 is 0, so
        // curr wraps to 9, the slots again read 21 to 30, and the last slot is current.
        int curr = currentWave % 10;
        curr--;
        if(curr < 0)
        {
            curr = 9;
        }
        for (int i = 0; i < holdersNumberLevel.Length; i++)
        {
            int lvl = currentWave - curr + i;
            holdersNumberLevel[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = lvl.ToString();
            // Scale is reset each call because the previously current slot was enlarged.
            holdersNumberLevel[i].transform.localScale = Vector3.one;
            if (i < curr)
            {
                holdersNumberLevel[i].sprite = prevWave;
            }
            else if(i == curr)
            {
                holdersNumberLevel[i].sprite = currWave;
                holdersNumberLevel[i].transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
            }
            else if(i > curr)
            {
                holdersNumberLevel[i].sprite = nextWave;
            }

            // Slot 9 always takes the boss sprite, overriding the current-wave sprite but keeping
            // its 1.2 scale.
            if(i == 9)
            {
                holdersNumberLevel[i].sprite = bossWave;
            }
        }
    }

    public void ShowPanelUpgrade()
    {
        // The counter is incremented first, so both events carry the running open count.
        AnalyticsHandler.upgradeMenuOpen += 1;
        GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, "upgradeMenuOpen", AnalyticsHandler.upgradeMenuOpen, "upgrade", "count_open_upgrade_menu");
        GameAnalytics.NewDesignEvent("upgradeMenuOpen", AnalyticsHandler.upgradeMenuOpen);
        panelUpgrade.SetActive(true);
        panelUpgrade.transform.GetChild(0).GetComponent<Animator>().SetTrigger("Show");
        UpdateViewItemsUpgrade();
    }

    public void ShowPanelBoosters()
    {
        AnalyticsHandler.boosterMenuOpen += 1;
        GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, "boosterMenuOpen", AnalyticsHandler.boosterMenuOpen, "booster", "booster_menu_open");
        GameAnalytics.NewDesignEvent("boosterMenuOpen", AnalyticsHandler.boosterMenuOpen);
        panelBoosters.SetActive(true);
        panelBoosters.transform.GetChild(0).GetComponent<Animator>().SetTrigger("Show");
    }

    public void UpdateViewItemsUpgrade()
    {
        Func<int>[] prices = new Func<int>[]
        {
            () => PriceAttack(),
            () => PriceRateFire(),
            () => PriceLess(),
            () => PriceDrop()
        };

        // The discount entry gets no plus sign because its multiplier falls below 1, so the
        // computed percent is already negative. For example, 0.95 gives -5%.
        string[] symbols = new string[]
        {
            "+",
            "+",
            string.Empty,
            "+"
        };

        TextMeshProUGUI txt;
        Transform content = panelUpgrade.transform.GetChild(0).GetChild(0);
        for (int i = 0; i < content.childCount; i++)
        {
            // Each upgrade row holds its price text and buy button under child 1 and its percent
            // text at child 2.
            txt = content.GetChild(i).GetChild(1).GetComponentInChildren<TextMeshProUGUI>();
            // A multiplier of 1.05 gives 105 - 100 = 5, shown as "+5%" after rounding to one
            // decimal.
            string percent = symbols[i] + Math.Round((upgrades[i]() * 100 - 100), 1) + "%";

            content.GetChild(i).GetChild(2).GetComponent<TextMeshProUGUI>().text = percent;
            int price = prices[i]();
            // At level 10 or above the row shows MAX and its button stays disabled regardless of
            // coins.
            if (levelsUpgrades[i] < 10)
            {
                txt.text = price.ToString();
                bool activeBtn = Hangar.coins >= price;
                txt.transform.parent.GetComponentInChildren<Button>().interactable = activeBtn;
            }
            else
            {
                txt.text = "MAX";
                txt.transform.parent.GetComponentInChildren<Button>().interactable = false;
            }
        }
    }

    /// <summary>
    /// Each price is (2^(level+1) × base)^k, truncated to int. With the default attack fields at
    /// level 0, this is 1600^0.82, about 424. Each further level multiplies the price by 2^k, about
    /// 1.77 for attack.
    /// </summary>
    int PriceDrop()
    {
        return (int)Mathf.Pow(Mathf.Pow(2, levelsUpgrades[3] + 1) * priceUpgradeDrop, k_priceUpgradeDrop);
    }

    int PriceAttack()
    {
        return (int)Mathf.Pow(Mathf.Pow(2, levelsUpgrades[0] + 1) * priceUpgradeAttack, k_priceUpgradeAttack);
    }

    int PriceRateFire()
    {
        return (int)Mathf.Pow(Mathf.Pow(2, levelsUpgrades[1] + 1) * priceUpgradeRateFire, k_priceUpgradeRateFire);
    }

    int PriceLess()
    {
        return (int)Mathf.Pow(Mathf.Pow(2, levelsUpgrades[2] + 1) * priceLessUpgrade, k_priceLessUpgrade);
    }

    public void UpdateNotifyUpgrade(int coins)
    {
        bool active = false;
        // Any single upgrade below level 10 that the coins can pay for turns the badge on.
        int[] prices = { PriceAttack(), PriceRateFire(), PriceLess(), PriceDrop() };
        for (int i = 0; i < prices.Length; i++)
        {
            if (levelsUpgrades[i] < 10 && coins >= prices[i])
            {
                active = true;
            }
        }
        notifyUpgrade.SetActive(active);
    }

    public void UpgradeAttack()
    {
        // Unlike the other three, this gate checks the multiplier against 1.24 rather than the
        // level count.
        if (Projectile.attackUpgrade < 1.24f && Hangar.coins >= PriceAttack())
        {
            Projectile.attackUpgrade += 0.025f;
            // Price depends only on the level, so the level must be incremented after the
            // deduction and the spend log. Incrementing it earlier would charge and record the
            // next tier's price.
            Hangar.coins -= PriceAttack();
            AnalyticsHandler.moneySpentForWave += PriceAttack();
            levelsUpgrades[0]++;
            UpdateViewItemsUpgrade();
            // The new level is sent as the resource amount.
            GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, "upgradeMenuBuy", levelsUpgrades[0], "upgrade", "damageUp_Buy");
            GameAnalytics.NewDesignEvent("damageUp_Buy", levelsUpgrades[0]);
        }
    }

    public void UpgradeSpeedFire()
    {
        if(levelsUpgrades[1] < 10 && Hangar.coins >= PriceRateFire())
        {
            Spaceship.rateFireUpgrade += 0.025f;
            Hangar.coins -= PriceRateFire();
            AnalyticsHandler.moneySpentForWave += PriceRateFire();
            levelsUpgrades[1]++;
            UpdateViewItemsUpgrade();
            GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, "upgradeMenuBuy", levelsUpgrades[1], "upgrade", "attackSpeedUp_Buy");
            GameAnalytics.NewDesignEvent("attackSpeedUp_Buy", levelsUpgrades[1]);
        }
    }

    public void UpgradePriceLess()
    {
        if (levelsUpgrades[2] < 10 && Hangar.coins >= PriceLess())
        {
            // The discount multiplier shrinks by 0.025 per level. The hangar's buttons are then
            // refreshed after the change.
            Hangar.priceLessUpgrade -= 0.025f;
            Hangar.coins -= PriceLess();
            AnalyticsHandler.moneySpentForWave += PriceLess();
            levelsUpgrades[2]++;
            hangar.UpdateViewButtons();
            UpdateViewItemsUpgrade();
            GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, "upgradeMenuBuy", levelsUpgrades[2], "upgrade", "priceDown_Buy");
            GameAnalytics.NewDesignEvent("priceDown_Buy", levelsUpgrades[2]);
        }
    }

    public void UpgradeDropCoins()
    {
        if (levelsUpgrades[3] < 10 && Hangar.coins >= PriceDrop())
        {
            EnemyShip.coinsUpgrade += 0.025f;
            Hangar.coins -= PriceDrop();
            AnalyticsHandler.moneySpentForWave += PriceDrop();
            levelsUpgrades[3]++;
            UpdateViewItemsUpgrade();
            GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, "upgradeMenuBuy", levelsUpgrades[3], "upgrade", "moneyUp_Buy");
            GameAnalytics.NewDesignEvent("moneyUp_Buy", levelsUpgrades[3]);
        }
    }

    public void LevelUp(int reward, Sprite ship, bool slot)
    {
        panelLevelUp.gameObject.SetActive(true);
        panelLevelUp.ShowLevelUp(reward, ship, slot);
    }

    /// <summary>
    /// Passes the type string straight to Boosters.StartBooster.
    /// </summary>
    public void ShowVideoForBooster(string typeBooster)
    {
        boosters.StartBooster(typeBooster);
    }

    public void ShowPanelReward(int coins)
    {
        panelReward.SetActive(true);
        txtsCoinsReward[0].text = coins.ToString();
        // These two texts are the only store of the reward; TakeCoins and TakeX3Coins parse them
        // back, so they must stay plain integers.
        txtsCoinsReward[1].text = (coins * 3).ToString();
        // The x3 button is re-enabled on every show because TakeX3Coins disables it.
        panelReward.transform.Find("Btn x3").gameObject.SetActive(true);
        panelReward.transform.Find("Btn x3").GetComponent<Button>().interactable = true;
    }

    public void TakeCoins()
    {
        panelReward.SetActive(false);
        Hangar.coins += int.Parse(txtsCoinsReward[0].text);
    }

    public void TakeX3Coins()
    {
        // Disabled before the video so repeated taps cannot queue more ads. Coins are added and
        // the panel closed only if the ad invokes the callback.
        panelReward.transform.Find("Btn x3").GetComponent<Button>().interactable = false;
        Advertising.ShowVideoForReward(() => 
        {
            Hangar.coins += int.Parse(txtsCoinsReward[1].text);
            panelReward.SetActive(false);
        });
    }
}

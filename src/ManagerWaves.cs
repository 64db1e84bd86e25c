/*
 * Runs the wave sequence. The wave number persists in PlayerPrefs; every tenth wave spawns a boss
 * and the others spawn a group of regular enemies, with sizes and rewards from power formulas on
 * the wave number. WaveDestroyed advances only when the spawner is not mid-spawn, sends analytics,
 * spawns the next wave and resets the per-wave money counters. The static getters go through inst,
 * set in Start, so they work only after it has run.
 */
using UnityEngine;

public class ManagerWaves : MonoBehaviour
{
    [SerializeField] SpawnerEnemy spawner;
    [SerializeField] UI ui;

    /// <summary>
    /// Defaults to 1; each write calls Save.
    /// </summary>
    public static int numberWave
    {
        get
        {
            if (PlayerPrefs.HasKey("numberWave")) return PlayerPrefs.GetInt("numberWave");
            else return 1;
        }
        set
        {
            PlayerPrefs.SetInt("numberWave", value);
            PlayerPrefs.Save();
        }
    }

    static ManagerWaves inst;

    [Header("Health Point Enemies")]
    [SerializeField] float k_HpEnemies = 1.1f;
    [SerializeField] float hpEnemies = 24f;

    [Header("Health Point Bosses")]
    [SerializeField] float k_HpBosses = 1.1f;
    [SerializeField] float hpBosses = 10f;

    [Header("Count Enemies")]
    [SerializeField] int countEnemies = 6;
    [SerializeField] float k_CountEnemies = 0.4f;

    [Header("Coins")]
    [SerializeField] int countCoins = 30;
    [SerializeField] float k_CountCoins = 0.8f;

    [Header("Coins Boss")]
    [SerializeField] float coinsBoss = 50f;
    [SerializeField] float k_coinsBoss = 1.1f;

    void Start()
    {
        inst = this;

        // Multiples of 10 (10, 20, ...) are boss waves.
        if (numberWave % 10 != 0)
        {
            inst.spawner.Spawn(inst.GetCountEnemies(), inst.GetHpOneEnemy(), inst.GetCoins());
            inst.ui.UpdateViewLevelsWaves(numberWave);
        }
        else
        {
            inst.spawner.SpawnBoss(inst.GetHpBoss(), inst.GetCoinsBoss());
            inst.ui.UpdateViewLevelsWaves(numberWave);
        }
    }

    public static void WaveDestroyed()
    {
        // Calls made while the spawner is still spawning do nothing.
        if (SpawnerEnemy.spawnInProcess == false)
        {
            // Incremented first, so the analytics below and the spawn use the new wave number.
            numberWave++;

            Spaceship[] spaceShip = FindObjectsOfType<Spaceship>();

            GameAnalyticsSDK.GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Source, "waveLevel", numberWave, "wave", "level");
            GameAnalyticsSDK.GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Source, "currentShipCount", spaceShip.Length, "ship", "count_ship_on_wave");

            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("waveLevel", numberWave);
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("currentShipCount", spaceShip.Length);

            for(int i = 0; i < spaceShip.Length; i++)
            {
                GameAnalyticsSDK.GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Source, "currentShipLevel", spaceShip[i].level, "ship", "levels_ships_on_wave");
                GameAnalyticsSDK.GameAnalytics.NewDesignEvent("currentShipLevel", spaceShip[i].level);
            }

            GameAnalyticsSDK.GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Source, "moneyEarned", AnalyticsHandler.moneyEarnedForWave, "money", "money_earned_for_wave");
            GameAnalyticsSDK.GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Source, "moneySpent", AnalyticsHandler.moneySpentForWave, "money", "money_spent_for_wave");
            GameAnalyticsSDK.GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Source, "currentMoney", Hangar.coins, "money", "current_money_on_wave");

            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("moneyEarned", AnalyticsHandler.moneyEarnedForWave);
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("moneySpent", AnalyticsHandler.moneySpentForWave);
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("currentMoney", Hangar.coins);

            // Taps per second since the previous wave ended.
            float averageTapCount = AnalyticsHandler.countTouchPerWave / (Time.time - timeStartWave);
            AnalyticsHandler.countTouchPerWave = 0;

            // Time.time starts at 0 and so does timeStartWave, so the first average counts from
            // game start.
            timeStartWave = Time.time;

            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("average_tap_count", averageTapCount);

            if (numberWave % 10 != 0)
            {
                inst.spawner.Spawn(inst.GetCountEnemies(), inst.GetHpOneEnemy(), inst.GetCoins());
                inst.ui.UpdateViewLevelsWaves(numberWave);
            }
            else
            {
                inst.spawner.SpawnBoss(inst.GetHpBoss(), inst.GetCoinsBoss());
                inst.ui.UpdateViewLevelsWaves(numberWave);
            }

            // Reset after the spawn, so the next wave's earnings start from zero.
            AnalyticsHandler.moneySpentForWave = 0;
            AnalyticsHandler.moneyEarnedForWave = 0;
        }
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            AnalyticsHandler.countTouchPerWave++;
        }
    }

    /// <summary>
    /// Количество противников
    /// </summary>
    int GetCountEnemies()
    {
        // With default fields wave 1 gives 6^0.4 ≈ 2.05, so 2 enemies, and wave 10 gives 60^0.4 ≈
        // 5.1, so 5. The count stays at least 1 while the wave number and countEnemies are at
        // least 1.
        return (int)Mathf.Pow(numberWave * countEnemies, k_CountEnemies);
    }

    /// <summary>
    /// Здоровье одного противника
    /// </summary>
    float GetHpOneEnemy()
    {
        // Total wave HP split evenly; wave 1: 24^1.1 ≈ 33.0 over 2 enemies ≈ 16.5 each.
        return Mathf.Pow(numberWave * hpEnemies, k_HpEnemies) / GetCountEnemies();
    }

    /// <summary>
    /// Количество монет за убийство всех врагов
    /// </summary>
    int GetCoins()
    {
        // Wave 1: 30^0.8 ≈ 15.2, truncated to 15.
        return (int)Mathf.Pow(numberWave * countCoins, k_CountCoins);
    }

    /// <summary>
    /// Количество здоровья для босса
    /// </summary>
    int GetHpBoss()
    {
        // Boss HP is the regular wave's total plus this extra; wave 10: (int)(240^1.1 ≈ 415.4) =
        // 415 plus (int)(100^1.1 ≈ 158.5) = 158, so 573.
        int bossHp = (int)Mathf.Pow(numberWave * hpBosses, k_HpBosses);

        return (int)(GetHpOneEnemy() * GetCountEnemies()) + bossHp;
    }

    /// <summary>
    /// Количество монет за убийство босса
    /// </summary>
    int GetCoinsBoss()
    {
        // Wave 10: GetCoins gives (int)(300^0.8 ≈ 95.9) = 95, and this adds (int)(500^1.1 ≈ 930.8)
        // = 930, so 1025.
        int bossCoins = (int)Mathf.Pow(numberWave * coinsBoss, k_coinsBoss);

        return GetCoins() + bossCoins;
    }

    public static float GetHpWave()
    {
        // Equals the regular wave's total HP, even on boss waves.
        return inst.GetHpOneEnemy() * inst.GetCountEnemies();
    }

    public static float GetCoinsWave()
    {
        // GetCoins times the enemy count; wave 1 gives 15 * 2 = 30.
        return inst.GetCoins() * inst.GetCountEnemies();
    }

    /// <summary>
    /// Time of the last wave change, read by WaveDestroyed for the tap rate.
    /// </summary>
    static float timeStartWave = 0;
}

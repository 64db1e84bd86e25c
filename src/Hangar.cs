/*
 * Runs the ship shop, the hangar's level progression and the switch between fight and hangar
 * views. A purchase picks a ship level, charges coins through the persisted coins property, bumps
 * countBoughtShips so that level's next price rises, and recomputes currentLevelShip before
 * refreshing the buy buttons and saving. AddExp fills the persisted hangar experience and, on
 * level-up, unlocks slots and ship levels whose thresholds in levelsForSlots and levelsForShips
 * are reached, then pays a coin reward. The static members reach the scene object through inst,
 * set in Awake, so they and the coins setter need Awake to have run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameAnalyticsSDK;

public class Hangar : MonoBehaviour
{
    /// <summary>
    /// Ship prefabs indexed by ship type; each prefab's Spaceship holds one sprite per level.
    /// </summary>
    [SerializeField] GameObject[] ships;

    [Header("REFERENCES")]
    [SerializeField] Transform playerShipsRow;
    [SerializeField] Transform targetHangarCamera;
    [SerializeField] Transform targetFightCamera;
    [SerializeField] UI ui;

    public enum GameMode { Fight, Hangar, };

    public static float priceLessUpgrade = 1; // Цена покупки без прокачки

    /// <summary>
    /// Indexed as [ship type, level - 1]; GetPriceShip reads the count for one level only, so a
    /// purchase raises the next price of that level alone.
    /// </summary>
    public static int[,] countBoughtShips = new int[2, 10]; // массив количества купленных кораблей
    /// <summary>
    /// Holds 1-based levels, one per ship type; UpdateViewButtons reads the sprite at level - 1, so
    /// a 0 here would index out of range.
    /// </summary>
    public static int[] currentLevelShip = new int[2] { 1, 1 }; // массив текущего уровня корабля

    /// <summary>
    /// Set in Awake; every static member that touches fields or the UI goes through it.
    /// </summary>
    static Hangar inst;

    /// <summary>
    /// Starts as Fight, the enum's first value, so the first SwitchGameMode moves to the hangar.
    /// </summary>
    GameMode gameMode;
    /// <summary>
    /// Kept so a new move can stop the running one first, so two coroutines never drive the same
    /// transform.
    /// </summary>
    Coroutine moveCam;
    Coroutine moveShips;

    Vector3 posFightShips;
    Vector3 posHangarShips;

    [Header("SHIPS PRICE")]
    [SerializeField] float priceByCount = 3;
    [SerializeField] float k_priceByCount = 1.5f;
    [Space(5)]
    [SerializeField] float priceByLevel = 5;
    [SerializeField] float k_priceByLevel = 2f;

    [Header("LEVELS HANGAR")]
    [SerializeField] float expToLevel = 20;
    [SerializeField] float k_expToLevel = 1.2f;
    [SerializeField] int[] levelsForShips = new int[10];
    [SerializeField] int[] levelsForSlots = new int[10];

    [Header("MONEY FOR LEVEL")]
    [SerializeField] float moneyForLevel = 10;
    [SerializeField] float k_moneyForLevel = 0.9f;
    [SerializeField] float multiplierMoney = 150;

    float smoothTime = 0.18f;

    void Awake()
    {
        inst = this;
    }

    void Start()
    {
        posFightShips = playerShipsRow.position;
        // The hangar row position is fixed here, while the fight position is wherever the row
        // stood at start.
        posHangarShips = new Vector3(0.0f, -3.99f, 0.0f);

        UpdateViewButtons();

        // The slider shows current experience against the amount needed for the current level.
        ui.ChangeSliderLevel(GetExpToLevel(), expHangar);

        UpdateSlots();
    }

    public void AddShip(int typeShip)
    {
        // No purchase when neither a hangar slot nor a player slot is both free and unlocked; the
        // saves below are skipped too.
        if (SlotHangar.GetNotEmployed() == null && SlotPlayer.GetNotEmployed() == null)
        {
            return;
        }

        // Picks the level with the lowest next price among the levels the hangar level has opened.
        int lvl = CalculateCheapestShip(typeShip, GetCountAvailableShips());
        // Truncated to int before comparing with coins: with default fields a first level-1 ship
        // of type 0 costs (1*3)^1.5 * (1*5)^2 ≈ 129.9, so 129 is charged.
        int priceShip = (int)GetPriceShip(typeShip, lvl);

        if(priceShip <= coins)
        {
            GameObject ship = Instantiate(ships[typeShip]);
            // Spaceship.level is 0-based, while lvl here is 1-based.
            ship.GetComponent<Spaceship>().level = lvl - 1;

            // The count rises before the coins are taken and the cheapest level is recomputed, so
            // button 0 and the button text follow the price of the next purchase.
            countBoughtShips[typeShip, lvl - 1]++;

            // Goes through the coins setter, which refreshes the shop UI and saves.
            coins -= priceShip;

            lvl = CalculateCheapestShip(typeShip, GetCountAvailableShips());
            currentLevelShip[typeShip] = lvl;

            UpdateViewButtons();

            AnalyticsHandler.moneySpentForWave += priceShip;
        }

        // Saved whether or not the purchase went through.
        SaveHandler.SaveCountBoughtShips();
        SaveHandler.SaveCurrentLevelShip();
    }

    /// <summary>
    /// Buys a chosen 1-based level instead of the cheapest one; afterwards currentLevelShip still
    /// snaps back to the cheapest level.
    /// </summary>
    public void AddShip(int typeShip, int lvlShip)
    {
        if (SlotHangar.GetNotEmployed() == null && SlotPlayer.GetNotEmployed() == null)
        {
            return;
        }

        int priceShip = (int)GetPriceShip(typeShip, lvlShip);

        if (priceShip <= coins)
        {
            GameObject ship = Instantiate(ships[typeShip]);
            ship.GetComponent<Spaceship>().level = lvlShip - 1;

            countBoughtShips[typeShip, lvlShip - 1]++;

            coins -= priceShip;

            lvlShip = CalculateCheapestShip(typeShip, GetCountAvailableShips());
            currentLevelShip[typeShip] = lvlShip;

            UpdateViewButtons();
            
            AnalyticsHandler.moneySpentForWave += priceShip;
        }

        SaveHandler.SaveCountBoughtShips();
        SaveHandler.SaveCurrentLevelShip();
    }

    public Sprite GetSpriteShip(int typeShip, int lvlShip) 
    {
        return ships[typeShip].GetComponent<Spaceship>().sprites[lvlShip - 1];
    }

    /// <summary>
    /// Price grows with how many ships of this type and level were bought and with the level
    /// itself. With default fields, type 0: level 1 with none bought ≈ 129.9, level 1 with one
    /// bought (6^1.5 * 25) ≈ 367.4, level 2 with none bought (3^1.5 * 10^2) ≈ 519.6.
    /// </summary>
    public float GetPriceShip(int typeShip, int lvlShip)
    {
        // Counts start at 0 per level, so the next purchase is number count + 1.
        int nextIndex = countBoughtShips[typeShip, lvlShip - 1] + 1;

        float price = Mathf.Pow(nextIndex * priceByCount, k_priceByCount);

        float priceLvlShip = Mathf.Pow(lvlShip * priceByLevel, k_priceByLevel);

        return price * priceLvlShip * priceLessUpgrade;
    }

    /// <summary>
    /// Only ship types 0 and 1 have buy buttons.
    /// </summary>
    public void UpdateViewButtons()
    {
        float priceShip1 = GetPriceShip(0, currentLevelShip[0]);
        float priceShip2 = GetPriceShip(1, currentLevelShip[1]);

        int lvl1 = currentLevelShip[0];
        int lvl2 = currentLevelShip[1];

        ui.UpdateButtonAddShip(0, priceShip1, lvl1, ships[0].GetComponent<Spaceship>().sprites[lvl1 - 1]);
        ui.UpdateButtonAddShip(1, priceShip2, lvl2, ships[1].GetComponent<Spaceship>().sprites[lvl2 - 1]);
    }

    /// <summary>
    /// Unlocks the first N entries of SlotPlayer.slotsPlayer, which is kept in sibling-index order;
    /// it never relocks a slot, and it needs at least N registered slots.
    /// </summary>
    public void UpdateSlots()
    {
        int countSlots = GetCountAvailableSlots();

        for(int i = 0; i < countSlots; i++)
        {
            SlotPlayer.slotsPlayer[i].GetComponent<SlotPlayer>().Unlock();
        }
    }

    /// <summary>
    /// Counts thresholds in levelsForSlots at or below the hangar level, so the array need not be
    /// sorted; e.g. {1, 1, 3} at level 2 gives 2.
    /// </summary>
    public int GetCountAvailableSlots()
    {
        int count = 0;

        for(int i = 0; i < levelsForSlots.Length; i++)
        {
            if(levelsForSlots[i] <= levelHangar)
            {
                count++;
            }
        }

        return count;
    }

    /// <summary>
    /// The result N means ship levels 1 to N are on sale.
    /// </summary>
    public int GetCountAvailableShips()
    {
        int count = 0;

        for (int i = 0; i < levelsForShips.Length; i++)
        {
            if (levelsForShips[i] <= levelHangar)
            {
                count++;
            }
        }

        return count;
    }

    /// <summary>
    /// Метод для рассчета самого дешевого корабля
    /// </summary>
    public int CalculateCheapestShip(int typeShip, int countShips)
    {
        // The strict comparison keeps the lower level on ties; with countShips 0 the loop is
        // skipped and level 1 is returned. With default fields and two levels open, after two
        // level-1 ships are bought level 1 costs 9^1.5 * 25 = 675 against 519.6 for level 2, so
        // level 2 is chosen.
        float minPrice = Mathf.Infinity;
        int lvl = 1;

        for (int i = 0; i < countShips; i++)
        {
            float price = GetPriceShip(typeShip, i+1);

            if (minPrice > price)
            {
                minPrice = price;
                lvl = i+1;
            }
        }

        return lvl;
    }

    /// <summary>
    /// Toggles the mode and returns the new one; the camera starts moving at once while the ship
    /// row waits 0.7 seconds.
    /// </summary>
    public GameMode SwitchGameMode()
    {
        if(gameMode == GameMode.Fight)
        {
            gameMode = GameMode.Hangar;

            CameraMove(targetHangarCamera);
            ShipsRowMove(posHangarShips);
        }
        else
        {
            gameMode = GameMode.Fight;

            CameraMove(targetFightCamera);
            ShipsRowMove(posFightShips);
        }

        return gameMode;
    }

    void CameraMove(Transform target)
    {
        if(moveCam != null)
        {
            StopCoroutine(moveCam);
        }

        moveCam = StartCoroutine(Move(target, Camera.main.transform));
    }

    void ShipsRowMove(Vector3 posTarget)
    {
        if (moveShips != null)
        {
            StopCoroutine(moveShips);
        }

        moveShips = StartCoroutine(Move(posTarget, playerShipsRow, 0.7f));
    }

    /// <summary>
    /// Reads the target transform's position every frame, so a moving target is followed; stops
    /// once x and y are within 0.01, ignoring z for that check, and does not snap to the exact
    /// position.
    /// </summary>
    IEnumerator Move(Transform target, Transform moveable)
    {
        Vector3 velocity = Vector3.zero;

        while (Vector2.Distance(moveable.position, target.position) > 0.01f)
        {
            moveable.position = Vector3.SmoothDamp(moveable.position, target.position, ref velocity, smoothTime);

            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Same damped move toward a fixed point, started after waiting delay seconds.
    /// </summary>
    IEnumerator Move(Vector3 position, Transform moveable, float delay)
    {
        yield return new WaitForSeconds(delay);

        Vector3 velocity = Vector3.zero;

        while (Vector2.Distance(moveable.position, position) > 0.01f)
        {
            moveable.position = Vector3.SmoothDamp(moveable.position, position, ref velocity, smoothTime);

            yield return new WaitForEndOfFrame();
        }
    }

    public static GameMode GetGameMode()
    {
        return inst.gameMode;
    }

    /// <summary>
    /// Resolves where a dragged ship was dropped. A zero-direction cast returns the colliders under
    /// the ship's position, and the first hit that is another player ship, an unlocked slot or a
    /// garbage object decides; later hits are ignored.
    /// </summary>
    public static void CheckDropPosition(Transform ship)
    {
        RaycastHit2D[] hits = Physics2D.RaycastAll(ship.position, Vector2.zero, 30);

        foreach (RaycastHit2D hit in hits)
        {
            if (hit.transform.CompareTag("PLAYER_SHIP") && hit.transform != ship)
            {
                Spaceship nextShip = hit.transform.GetComponent<Spaceship>();
                Spaceship currentShip = ship.GetComponent<Spaceship>();

                // Merges only ships of equal level and name while one more level stays below
                // MaxLevel; any other ship under the drop is swapped with instead.
                if (currentShip.level == nextShip.level && nextShip.name == currentShip.name && currentShip.level + 1 < currentShip.MaxLevel())
                {
                    nextShip.Merge(currentShip);
                    return;
                }
                else
                {
                    SwapShips(nextShip, currentShip);
                    return;
                }
            }

            if (hit.transform.CompareTag("SLOT") && hit.transform.GetComponent<SlotPlayer>().unlock)
            {
                ship.GetComponent<Spaceship>().SwapSlot(hit.transform.GetComponent<Slot>());
                return;
            }

            if (hit.transform.GetComponent<Garbage>())
            {
                hit.transform.GetComponent<Garbage>().DestroyShip(ship.GetComponent<Spaceship>());
                return;
            }
        }

        // Nothing matched, so the ship goes back to the slot it already had.
        Spaceship spaceship = ship.GetComponent<Spaceship>();
        spaceship.SwapSlot(spaceship.GetSlot());
    }

    /// <summary>
    /// Both slots are read before either move, so the second move uses the first ship's original
    /// slot.
    /// </summary>
    static void SwapShips(Spaceship ship1, Spaceship ship2)
    {
        Slot slot1 = ship1.GetSlot();
        Slot slot2 = ship2.GetSlot();

        ship1.MoveToSlot(slot2);
        ship2.MoveToSlot(slot1);
    }

    /// <summary>
    /// Adds experience and handles at most one level-up per call; surplus experience stays in
    /// expHangar and shows on the slider.
    /// </summary>
    public static void AddExp(int exp)
    {
        expHangar += exp;

        if(expHangar >= inst.GetExpToLevel())
        {
            // The threshold is read before levelHangar++, so the cost of the level just finished
            // is subtracted.
            expHangar -= inst.GetExpToLevel();

            // Counts taken before the level rises, so comparing them with the counts afterwards
            // shows what this level opened.
            int availableCountSlots = inst.GetCountAvailableSlots();
            int availableCountShips = inst.GetCountAvailableShips();

            levelHangar++;

            Sprite spriteNextShip = null;

            // Both buttons may move to a cheaper, newly opened level.
            currentLevelShip[0] = inst.CalculateCheapestShip(0, inst.GetCountAvailableShips());
            currentLevelShip[1] = inst.CalculateCheapestShip(1, inst.GetCountAvailableShips());

            if(inst.GetCountAvailableShips() != availableCountShips)
            {
                // The first newly opened level is availableCountShips + 1 (1-based); only type 0's
                // sprite is shown.
                spriteNextShip = inst.GetSpriteShip(0, availableCountShips + 1);
            }
            inst.UpdateViewButtons();

            bool unlockSlot = false;
            inst.UpdateSlots();
            if (availableCountSlots != inst.GetCountAvailableSlots())
            {
                unlockSlot = true;
            }

            // With default fields, reaching level 2 pays (10 * 150 * 2)^0.9 ≈ 1347 coins.
            int moneyGet = (int)Mathf.Pow(inst.moneyForLevel * (inst.multiplierMoney * levelHangar), inst.k_moneyForLevel);

            inst.ui.LevelUp(moneyGet, spriteNextShip, unlockSlot);

            coins += moneyGet;
            Advertising.ShowInterstitial();

            GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, "baseLevel", levelHangar, "hangar", "base_hangar");
            GameAnalytics.NewDesignEvent("baseLevel", levelHangar);           
        }

        inst.ui.ChangeSliderLevel(inst.GetExpToLevel(), expHangar);

        SaveHandler.SaveCurrentLevelShip();
    }

    /// <summary>
    /// Experience needed at the current level; with default fields round(20^1.2) = 36 at level 1
    /// and round(40^1.2) = 84 at level 2.
    /// </summary>
    int GetExpToLevel()
    {
        return Mathf.RoundToInt( Mathf.Pow(levelHangar * expToLevel, k_expToLevel) );
    }

    /// <summary>
    /// Persisted in PlayerPrefs; reads default to 0 and each write calls Save.
    /// </summary>
    public static int expHangar
    {
        get
        {
            if (PlayerPrefs.HasKey("expHangar")) return PlayerPrefs.GetInt("expHangar");
            else return 0;
        }
        set
        {
            PlayerPrefs.SetInt("expHangar", value);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Persisted like expHangar but defaults to 1, which keeps the experience formula above zero.
    /// </summary>
    public static int levelHangar
    {
        get
        {
            if (PlayerPrefs.HasKey("levelHangar")) return PlayerPrefs.GetInt("levelHangar");
            else return 1;
        }
        set
        {
            PlayerPrefs.SetInt("levelHangar", value);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// The setter needs inst; before saving it tells the UI whether the new value covers the
    /// cheapest type-0 ship.
    /// </summary>
    public static int coins
    {
        get
        {
            return PlayerPrefs.HasKey("coins") ? PlayerPrefs.GetInt("coins") : 0;
        }
        set
        {
            bool canBuy = value >= inst.GetPriceShip(0, inst.CalculateCheapestShip(0, inst.GetCountAvailableShips()));
            inst.ui.UpdateAvailableButtons(canBuy);
            inst.ui.UpdateViewItemsUpgrade();
            inst.ui.UpdateNotifyUpgrade(value);

            PlayerPrefs.SetInt("coins", value);
            PlayerPrefs.Save();
        }
    }
}

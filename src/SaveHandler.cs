using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Keeps the ship purchases, the levels on the buy buttons and the player's ships in PlayerPrefs.
/// </summary>
public class SaveHandler : MonoBehaviour
{
    [SerializeField] GameObject[] ships;

    void Awake()
    {
        if (PlayerPrefs.HasKey("countBoughtShips"))
        {
            int[] counts = Read("countBoughtShips");
            for (int i = 0; i < counts.Length; i++)
            {
                Hangar.countBoughtShips[i / 10, i % 10] = counts[i];
            }
        }

        if (PlayerPrefs.HasKey("currentLevelShip"))
        {
            Hangar.currentLevelShip = Read("currentLevelShip");
        }
    }

    /// <summary>
    /// Runs after Hangar has unlocked the slots. Without a save the player starts with one level-1
    /// ship of type 0.
    /// </summary>
    void Start()
    {
        if (!PlayerPrefs.HasKey("ships"))
        {
            Instantiate(ships[0]);
            return;
        }

        foreach (string saved in PlayerPrefs.GetString("ships").Split(';').Where(s => s != ""))
        {
            string[] parts = saved.Split(':');
            GameObject prefab = ships.First(s => s.name == parts[0]);
            Instantiate(prefab).GetComponent<Spaceship>().level = int.Parse(parts[1]);
        }
    }

    static int[] Read(string key)
    {
        return PlayerPrefs.GetString(key).Split(',').Select(int.Parse).ToArray();
    }

    public static void SaveCountBoughtShips()
    {
        PlayerPrefs.SetString("countBoughtShips", string.Join(",", Hangar.countBoughtShips.Cast<int>()));
        PlayerPrefs.Save();
    }

    public static void SaveCurrentLevelShip()
    {
        PlayerPrefs.SetString("currentLevelShip", string.Join(",", Hangar.currentLevelShip));
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Every ship that holds a slot, as its prefab name and level, player slots first, in slot
    /// order.
    /// </summary>
    public static void SaveShips()
    {
        Spaceship[] all = FindObjectsOfType<Spaceship>();
        List<string> saved = new List<string>();

        foreach (Slot slot in SlotPlayer.GetSlots().Concat(SlotHangar.GetSlots()))
        {
            Spaceship ship = all.FirstOrDefault(s => s.GetSlot() == slot);
            if (ship)
            {
                saved.Add(ship.name.Replace("(Clone)", "") + ":" + ship.level);
            }
        }

        PlayerPrefs.SetString("ships", string.Join(";", saved));
        PlayerPrefs.Save();
    }
}

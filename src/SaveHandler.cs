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
    /// ship of type 0. A ship saved without its slot takes the first free one.
    /// </summary>
    void Start()
    {
        if (!PlayerPrefs.HasKey("ships"))
        {
            Instantiate(ships[0]);
            return;
        }

        List<Slot> slots = Slots();
        foreach (string saved in PlayerPrefs.GetString("ships").Split(';').Where(s => s != ""))
        {
            string[] parts = saved.Split(':');
            GameObject prefab = ships.First(s => s.name == parts[0]);
            Spaceship ship = Instantiate(prefab).GetComponent<Spaceship>();
            ship.level = int.Parse(parts[1]);
            if (parts.Length > 2)
            {
                ship.MoveToSlot(slots[int.Parse(parts[2])]);
            }
        }
    }

    /// <summary>
    /// The player slots, then the hangar slots, each in slot order.
    /// </summary>
    static List<Slot> Slots()
    {
        return SlotPlayer.GetSlots().Concat(SlotHangar.GetSlots()).ToList();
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
    /// Every ship that holds a slot, as its prefab name, level and slot index in Slots().
    /// </summary>
    public static void SaveShips()
    {
        Spaceship[] all = FindObjectsOfType<Spaceship>();
        List<Slot> slots = Slots();
        List<string> saved = new List<string>();

        for (int i = 0; i < slots.Count; i++)
        {
            Spaceship ship = all.FirstOrDefault(s => s.GetSlot() == slots[i]);
            if (ship)
            {
                saved.Add(ship.name.Replace("(Clone)", "") + ":" + ship.level + ":" + i);
            }
        }

        PlayerPrefs.SetString("ships", string.Join(";", saved));
        PlayerPrefs.Save();
    }
}

/*
 * Hangar slot that registers itself in a static list on Awake and re-sorts it, so list order
 * follows the hierarchy whatever the Awake order. Its sprite shows whether it is taken, and only
 * unlocked slots are offered as free.
 */
using System.Collections.Generic;
using UnityEngine;

public class SlotHangar : Slot
{
    [SerializeField] Sprite sprEmpty;
    [SerializeField] Sprite sprEmployed;
    [SerializeField] Sprite sprLocked;

    /// <summary>
    /// Static, so it outlives the scene; ListCleaner empties it in OnDisable.
    /// </summary>
    public static List<Slot> slotsHangar = new List<Slot>();
    new SpriteRenderer renderer;
    public bool unlock;

    public override void Awake()
    {
        base.Awake();

        slotsHangar.Add(this);
        Sort(slotsHangar);

        renderer = GetComponent<SpriteRenderer>();
    }

    public void Unlock()
    {
        unlock = true;

        renderer.sprite = employed == false ? sprEmpty : sprEmployed;
    }

    public override void SetEmployed(bool value)
    {
        base.SetEmployed(value);

        if (value)
            renderer.sprite = sprEmployed;
        else
            renderer.sprite = sprEmpty;
    }

    /// <summary>
    /// First free and unlocked slot in sibling order, or null; Hangar.AddShip uses it to decide
    /// whether a purchase has room.
    /// </summary>
    public static Slot GetNotEmployed()
    {
        foreach (Slot slot in slotsHangar)
        {
            if (slot.employed == false && slot.GetComponent<SlotHangar>().unlock)
                return slot;
        }

        return null;
    }

    public static List<Slot> GetSlots()
    {
        return slotsHangar;
    }
}

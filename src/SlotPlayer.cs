/*
 * Player-side slot that registers itself in a static list on Awake and keeps it sorted by sibling
 * index; its sprite shows whether it is taken, and Unlock marks it usable.
 */
using System.Collections.Generic;
using UnityEngine;

public class SlotPlayer : Slot
{
    [SerializeField] Sprite sprEmpty;
    [SerializeField] Sprite sprEmployed;
    [SerializeField] Sprite sprLocked;

    /// <summary>
    /// Hangar.UpdateSlots unlocks entries by position in this list, so sibling order decides which
    /// slots open first.
    /// </summary>
    public static List<Slot> slotsPlayer = new List<Slot>();
    new SpriteRenderer renderer;
    public bool unlock;

    public override void Awake()
    {
        base.Awake();

        slotsPlayer.Add(this);
        Sort(slotsPlayer);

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

        if(value)
            renderer.sprite = sprEmployed;
        else
            renderer.sprite = sprEmpty;
    }

    /// <summary>
    /// First free and unlocked slot in sibling order, or null when none is left.
    /// </summary>
    public static Slot GetNotEmployed()
    {
        foreach(Slot slot in slotsPlayer)
        {
            if (slot.employed == false && slot.GetComponent<SlotPlayer>().unlock)
                return slot;
        }

        return null;
    }

    public static List<Slot> GetSlots()
    {
        return slotsPlayer;
    }
}

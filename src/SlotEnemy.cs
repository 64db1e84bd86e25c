/*
 * Registers each enemy slot in a shared static list at Awake and re-sorts it through Slot.Sort. It
 * also exposes the free-slot lookup and the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class SlotEnemy : Slot {
    public static List<Slot> slotsEnemy = new List<Slot>();

    public override void Awake() {
        base.Awake();
        slotsEnemy.Add(this);
        Sort(slotsEnemy);
    }

    public static Slot GetNotEmployed() {
        return GetNotEmployed(slotsEnemy);
    }

    public static List<Slot> GetSlots() {
        return slotsEnemy;
    }
}

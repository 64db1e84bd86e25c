/*
 * Base for slots with an employed flag, plus helpers to find a list's first free slot and sort a
 * list by sibling index.
 */
using System.Collections.Generic;
using UnityEngine;

public class Slot : MonoBehaviour
{
    public bool employed;

    public virtual void Awake()
    {
        
    }

    public virtual void SetEmployed(bool value)
    {
        employed = value;
    }

    /// <summary>
    /// First free slot in list order, or null when all are taken or the list is empty.
    /// </summary>
    public static Slot GetNotEmployed(List<Slot> slots)
    {
        foreach (Slot slot in slots)
        {
            if (slot.employed == false)
                return slot;
        }

        return null;
    }

    public void Sort(List<Slot> slots)
    {
        slots.Sort(new SiblingIndexComparer());
    }
}

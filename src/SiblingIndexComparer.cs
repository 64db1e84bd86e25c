/*
 * Orders slots by their transform's sibling index, lowest first, so sorted slot lists follow
 * hierarchy order; equal indexes compare as 0.
 */
using System.Collections.Generic;
using UnityEngine;

public class SiblingIndexComparer : IComparer<Slot>
{
    public int Compare(Slot o1, Slot o2)
    {
        if(o1.transform.GetSiblingIndex() > o2.transform.GetSiblingIndex())
        {
            return 1;
        }
        else if (o1.transform.GetSiblingIndex() < o2.transform.GetSiblingIndex())
        {
            return -1;
        }

        return 0;
    }
}

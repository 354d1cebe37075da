/*
 * A serializable list of item statuses keyed by id, where each ItemStatus holds its level, owned
 * amount and slot index.
 */
using System;
using System.Collections.Generic;
using Lorrorio.Core;
using UnityEngine;

[Serializable]
public class Inventory
{
    public List<ItemStatus> Items;

    public Inventory ()
    {
        Items = new List<ItemStatus>();
    }

    public void Add (ItemStatus itemStatus, bool isConsumable = false)
    {
        // An entry with the same id is replaced in place, keeping its list position; otherwise the
        // status is appended.
        var match = Items.Find(x => x.id == itemStatus.id);
        if (match != null)
        {
            Items[Items.IndexOf(match)] = itemStatus;
        }
        else
        {
            Items.Add(itemStatus);
        }
    }

    public void Remove (int id)
    {
        for (int i = 0; i < Items.Count; i++)
        {
            if (Items[i].id == id)
            {
                Items.RemoveAt(i);
            }
        }
    }
}

[Serializable]
public class ItemStatus
{
    public int id;
    public int lvl;
    public int amount;
    public int slot;
}

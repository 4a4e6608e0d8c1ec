/*
 * A serializable name-and-count pair, so lists of inventory entries can be edited in the
 * Inspector.
 */
using UnityEngine;
using TMPro;

[System.Serializable]
public class InventoryEntry
{
    public string itemName;
    public int count;
}

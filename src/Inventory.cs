using System.Collections.Generic;
using UnityEngine;
using TMPro;

/// <summary>
/// Items of accepted people are stacked by name; the text shows each stack as "name xcount".
/// </summary>
public class Inventory : MonoBehaviour
{
    public static Inventory Instance { get; private set; }

    [SerializeField] private TextMeshProUGUI inventoryText;
    [SerializeField] private List<InventoryEntry> entries = new List<InventoryEntry>();

    private void Awake()
    {
        Instance = this;
    }

    public void AddItems(List<string> items)
    {
        foreach (var itemName in items)
        {
            var entry = entries.Find(e => e.itemName == itemName);
            if (entry != null) entry.count++;
            else entries.Add(new InventoryEntry { itemName = itemName, count = 1 });
        }

        if (inventoryText != null)
            inventoryText.text = string.Join("\n", entries.ConvertAll(e => e.itemName + " x" + e.count));
    }
}

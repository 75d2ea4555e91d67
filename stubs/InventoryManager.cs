// Stand-in for the app store's billing client. The store's catalog is what the scene sets in Skus and
// Prices; a query is answered on the next Update. It answers unpaid: a purchase request is printed
// and nothing is ever bought.
using System;
using System.Collections.Generic;
using UnityEngine;

public class InventoryManager : MonoBehaviour
{
    public string[] Skus = new string[0];
    public string[] Prices = new string[0];

    private readonly List<string> requestedSkus = new List<string>();
    private readonly Dictionary<string, ProfileSettings> items = new Dictionary<string, ProfileSettings>();
    private bool waiting;
    private bool done;

    private void Start()
    {
        LoadInventory();
    }

    private void Update()
    {
        if (waiting)
        {
            foreach (string sku in requestedSkus)
            {
                int index = Array.IndexOf(Skus, sku);
                if (index >= 0)
                {
                    items[sku] = new ProfileSettings(Prices[index]);
                }
            }
            waiting = false;
            done = true;
        }
    }

    public void AddItemSKU(string sku)
    {
        requestedSkus.Add(sku);
    }

    public void LoadInventory()
    {
        waiting = true;
        done = false;
    }

    public bool IsDone()
    {
        return done;
    }

    public bool IsWating()
    {
        return waiting;
    }

    public ProfileSettings GetItemInfo(string sku)
    {
        return items.TryGetValue(sku, out ProfileSettings item) ? item : null;
    }

    public void PurchaseItem(string sku, string payload)
    {
        print("PurchaseItem " + sku + " " + payload);
    }
}

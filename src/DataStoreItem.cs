using UnityEngine;

using System.Collections.Generic;

[System.Serializable]
public class DataStoreItem
{
    public string uid;
    /// <summary>
    /// SKUs for the marketplaces the item is sold on.
    /// </summary>
    public List<DataStoreSKU> skus;
    public DataStore.Type type;
    public int amount;
    public float price; // The price is set and determined by the marketplace.
    public string currencySymbol; //This is provided by the Marketplace based on region!
}

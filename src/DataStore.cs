/*
 * Serializable store catalogue: the purchasable items, plus one store page URL for each
 * marketplace.
 */
using UnityEngine;

using System.Collections.Generic;

[System.Serializable]
public class DataStore
{
    public const string UID_NOADS = "NO_ADS";

    public enum Type
    {
        Coins, Premium, NoAds
    }

    public enum Marketplace
    {
        // DO NOT CHANGE THE ORDER OF THESE MARKETPLACES!
        iOS, GooglePlay, Amazon, WindowsPhone, Metro
    }

    [System.Serializable]
    public class DataStoreURL
    {
        public string url;
        public Marketplace marketplace;
    }

    public List<DataStoreItem> items = new List<DataStoreItem>();
    public List<DataStoreURL> marketplaceURLs = new List<DataStoreURL>();
    
    /// <summary>
    /// Converts by numeric value through int. For example, a currency whose value is 1 becomes
    /// Premium.
    /// </summary>
    public Type GameCurrencyToType(DataManager.GameCurrency pCurrency)
    {
        return (Type)(int)pCurrency;
    }
}

/*
 * Serializable pairing of one store SKU string with its marketplace.
 */
using UnityEngine;

[System.Serializable]
public class DataStoreSKU
{
    public string sku;
    public DataStore.Marketplace marketplace;
}

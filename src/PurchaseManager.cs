/*
 * In-app purchase front end for one marketplace. Start initialises the Prime31 Google billing
 * plugin with the stored key. Purchase looks up the item's SKU for that marketplace. Price and
 * store-link strings are built from the store data.
 */
using System;
using UnityEngine;
using Prime31;

public class PurchaseManager : MonoBehaviour
{
	public DataStore.Marketplace marketplace = DataStore.Marketplace.GooglePlay;

	private void Awake()
	{
		GlobalReference.purchases = this;
	}

	private void Start()
	{
		GoogleIAB.init(GlobalReference.GOOGLE_PLAY_KEY);
	}

	public void Purchase(DataStoreItem pItem, Action<bool> pCompleted)
	{
		// Each item must list a SKU for the current marketplace. The completion callback is handed
		// to the plugin and receives its success flag.
		GoogleIAB.purchaseProduct(pItem.skus.Find(oFind => oFind.marketplace == marketplace).sku, pCompleted);
	}

	public string GetPriceString(DataStoreItem pItem)
	{
		// Uses the item's stored price with two decimals, such as 0.99, rather than a price read
		// from the store.
		return CurrencyHelper.FormatPurchaseCurrency(pItem.currencySymbol, pItem.price.ToString("0.00"));
	}

	public string GetMarketplaceURL()
	{
		return GlobalReference.data.store.marketplaceURLs.Find(oFind => oFind.marketplace == marketplace).url;
	}
}

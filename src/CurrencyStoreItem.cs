/*
 * Store button that finds its DataStoreItem by uid, shows that item's price and amount, and on
 * release passes the item to the owning currency store dialog and sends an analytics event. Set
 * has to run before any release, because the release handler uses the cached dialog and data.
 */
#region Standard

using System;

#endregion

#region Unity

using UnityEngine;

#endregion

public class CurrencyStoreItem : GameUIButtonScaleDown
{
	#region Public Vars

	public string uid;
	public TMPro.TextMeshPro textCost;
	public TMPro.TextMeshPro textAmount;

	#endregion

	#region Private Vars

	private GlobalDialog_CurrencyStore dialog;
	private DataStoreItem data;

	#endregion

	#region Public Methods

	public void Set (GlobalDialog_CurrencyStore pDialog)
	{
		dialog = pDialog;

		// The match ignores case and surrounding spaces, so a uid of " abc " finds an item with
		// uid "ABC".
		data = GlobalReference.data.store.items.Find(oFind => oFind.uid.ToUpper().Trim() == uid.ToUpper().Trim());

		textCost.text = GlobalReference.purchases.GetPriceString(data);
		// Always shows a leading plus and thousands separators: 1500 becomes "+1,500" and 0
		// becomes "+0".
		textAmount.text = data.amount.ToString("+###,###,##0");
	}

	public void SendAnalyticsData()
	{
		if(data.type == DataStore.Type.Coins)
			Analytics.Submit_Event_WithoutValue("PLAY", "CurrencyPurchaseSelected", data.amount + "Coins");

		else if(data.type == DataStore.Type.Premium)
			Analytics.Submit_Event_WithoutValue("PLAY", "CurrencyPurchaseSelected", data.amount + "Pelts");
	}

	#endregion

	#region Button Events

	protected override void Input_Released()
	{
		base.Input_Released();

		dialog.PurchaseItem(data);
		
		SendAnalyticsData();
	}

	#endregion

}

/*
 * Label that redraws a currency amount each time the currency update event fires. The type picks
 * premium or coins. With runCount set, the amount is the current run's gathered total; otherwise
 * it is the player's saved balance.
 */
using TMPro;
using UnityEngine;

public class GameUICurrency : MonoBehaviour
{
	public DataStore.Type type;
	public TextMeshPro label;
	[HideInInspector]
	public bool runCount;
	[HideInInspector]
	public GlobalDialog_CurrencyStore currencyStore;

	private void Awake()
	{
		EventManager.AddListener(GlobalReference.EVENT_UPDATE_CURRENCY, Event_Update);
	}

	private void OnDestroy()
	{
		// Unregisters so the event no longer calls into this destroyed component.
		EventManager.RemoveListener(GlobalReference.EVENT_UPDATE_CURRENCY, Event_Update);
	}

	private void Event_Update(object pData)
	{
		// Format "0" shows a whole number, so 12.6 gathered coins shows as 13.
		if (type == DataStore.Type.Premium)
			label.text = (runCount ? PlayGlobal.level.premiumGathered : GlobalReference.data.player.premiumCurrency).ToString("0");
		else
			label.text = (runCount ? PlayGlobal.level.coinsGathered : GlobalReference.data.player.coins).ToString("0");
	}
}

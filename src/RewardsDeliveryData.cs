/*
 * A serializable payload entry pairing a delivery item with an integer DeliveryChance, used as its
 * weight when the reward lists are built.
 */
using UnityEngine;


[System.Serializable]
public class RewardsDeliveryData {

    public enum DeliveryType
    {
        Coins_1X,
        Coins_5X,
        Coins_10X,
        Booster_Shield,
        Booster_Magnet,
        Booster_ZoneBoosts,
        Gems
    }

	public string name = "payload";
	public DeliveryType deliveryItem;
	public int DeliveryChance;
}

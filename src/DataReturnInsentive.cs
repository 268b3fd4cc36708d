/*
 * Serializable definition of one return incentive: the reward kind and its value as text, the
 * start delay and duration, and the texts for the notification and the collect dialog. DataPlayer
 * parses rewardValue as a number for Coins and Premium rewards.
 */
using UnityEngine;

[System.Serializable]
public class DataReturnInsentive
{
    public enum RewardType { Coins, Premium, Costume }

    public RewardType rewardType;

    [Tooltip("Number of coins/premium or name of costume you want to give.")]
    public string rewardValue;

    [Tooltip("Time in minutes for the the offer to trigger.")]
    public int offerStartTime;
    [Tooltip("Time in minutes of how long the offer lasts. 0 for never expiering.")]
    public int offerDuration;

    [Tooltip("Used for android and Windows, not iOS")]
    public string notificationTitle;
    [Tooltip("The Body of the notification.")]
    public string notificationDescription;

    [Tooltip("The Message displayed to the player when they log in to claim the reward.")]
    public string collectMessage;

    public DataReturnInsentive()
    {

    }
}

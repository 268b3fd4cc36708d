/*
 * Fills the map HUD with the player's last and total run distances, leaving a field blank when its
 * distance is zero, and raises the currency-refresh event before and after.
 */
using UnityEngine;

public class MapHudManager : MonoBehaviour
{
    public TMPro.TextMeshPro premiumCurrency;
    public TMPro.TextMeshPro coinCurrency;
    public TMPro.TextMeshPro lastRun;
    public TMPro.TextMeshPro totalRun;

    public void Set()
    {
        EventManager.Get("UI UPDATE CURRENCY").Call(false);

        if (GlobalReference.data.player.lastDistanceRun != 0)
        {
            // "0M" rounds to whole meters and appends M, so 512.4 gives "512M LAST RUN".
            lastRun.text = GlobalReference.data.player.lastDistanceRun.ToString("0M") + " LAST RUN";
        }
        else
        {
            lastRun.text = string.Empty;
        }

        if (GlobalReference.data.player.totalDistanceRun != 0)
        {
            totalRun.text = GlobalReference.data.player.totalDistanceRun.ToString("0M") + " TOTAL DISTANCE RUN";
        }
        else
        {
            totalRun.text = string.Empty;
        }

        EventManager.Get("UI UPDATE CURRENCY").Call(false);
    }

}

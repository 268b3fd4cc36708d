/*
 * Registers itself globally and shows each obstacle's warning dialog only once, remembering shown
 * names as PlayerPrefs keys.
 */
using UnityEngine;

public class MessageManager : MonoBehaviour
{
    void Awake()
    {
        PlayGlobal.messageManager = this;
    }

    public void ShowMessage(string xObstacleName)
    {
        if (!PlayerPrefs.HasKey(xObstacleName))
        {
            // Later checks only test that the key exists.
            PlayerPrefs.SetString(xObstacleName, "SRMTZE");

            (PlayGlobal.dialogs.Open("OBSTACLE WARNING") as PlayDialogs_IntroduceObstacle).Set(xObstacleName);
        }
    }
}

/*
 * Plays the fish bomber's bomb alert clip through the global audio player.
 */
using UnityEngine;

public class BombTellHelper : MonoBehaviour
{
    void PlayBombAlertSFX()
    {
        GlobalReference.audio.PlayClip("FISH BOMBER BOMB ALERT", "FISH");
    }
}

/*
 * Plays the bird wing-flap clip through the shared audio system when the object starts. When the
 * object is destroyed, it stops that same clip instance, if a clip was returned.
 */
using UnityEngine;

public class BirdHelper : MonoBehaviour {

    private AudioPlayer wingFlap;

    void Start()
    {
        PlayBirdWingFlapSFX();
    }

    void OnDestroy()
    {
        StopBirdWindFlapSFX();
    }

    void PlayBirdArrivalSFX()
    {
        GlobalReference.audio.PlayClip("BIRD PACKAGE ARRIVED", "BIRD");
    }

    void PlayBirdWingFlapSFX()
    {
        wingFlap = GlobalReference.audio.PlayClip("BIRD WING FLAP", "BIRD");
    }

    void StopBirdWindFlapSFX()
    {
        if (wingFlap != null)
            wingFlap.Stop();
    }

}

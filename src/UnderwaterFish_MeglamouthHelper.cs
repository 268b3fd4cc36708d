/*
 * Plays the meglamouth mouth-open, roar and chomp sounds. The chomp stops the roar stored by
 * PlayRoarSFX, so a roar must have played first.
 */
using UnityEngine;

public class UnderwaterFish_MeglamouthHelper : MonoBehaviour
{
	private AudioPlayer roar;
	
	private void PlayOpenMouthSFX()
	{
		GlobalReference.audio.PlayClip("FISH MEGLAMOUTH MOUTH OPEN", "FISH");
	}
	
	private void PlayRoarSFX()
	{
		roar = GlobalReference.audio.PlayClip("FISH MEGLAMOUTH ROAR", "FISH");
	}
	
	private void PlayChompSFX()
	{
		GlobalReference.audio.PlayClip("FISH MEGLAMOUTH CHOMP", "FISH");
		roar.Stop();
	}
}

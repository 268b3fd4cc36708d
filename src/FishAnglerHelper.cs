/*
 * Holds two private methods that play the angler's whip-in and whip-out clips on the FISH audio
 * channel.
 */
using UnityEngine;

public class FishAnglerHelper : MonoBehaviour
{
	private void PlayAnglerWhipIn()
	{
		GlobalReference.audio.PlayClip("FISH ANGLER WHIP IN", "FISH");
	}

	private void PlayAnglerWhipOut()
	{
		GlobalReference.audio.PlayClip("FISH ANGLER WHIP OUT", "FISH");
	}
}

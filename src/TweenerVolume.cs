/*
 * Fades an audio player's source volume through a range with an ease, scaled by the player's own
 * volume setting.
 */
using UnityEngine;

public class TweenerVolume : Tweener
{
	public AudioPlayer player;
	public Range range;
	public TweenHelper.EaseType ease;

	public void Play(Range pVolume, float pTime)
	{
		range = pVolume;
		base.Play(0, pTime);
	}

	public override void Lerp(float pRatio)
	{
		base.Lerp(pRatio);
		float volume = TweenHelper.Ease(range.from, range.to, ratio, ease);
		player._audio.volume = volume * player.volume;
	}
}

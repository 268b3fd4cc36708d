/*
 * Each frame this reads the level's whole-metre distance and pops up a "<distance>M" label with a
 * sound, every 25 m up to 100 m and every 50 m after that. It hides the label two seconds later.
 * It also bumps the distance-run achievement once for each new metre reached. lastDistance keeps
 * the same milestone from firing twice while the runner stays on it.
 */
using UnityEngine;
using TMPro;

public class DistanceScoreRewardFX : MonoBehaviour {
	
	public Animator animator;
	public GameObject gameObjectDistanceObject;
	public TextMeshPro Distancetext;
	private int currentDistance;
	private int lastDistance;
	
	private int lastDistanceIncrement;
	private bool showingIndicator;
	private bool animationPlaying;
	private float animationTimer;
	private float animationTime = 2f;
	
	void Awake () {}
	
	void Update () 
	{
		// cool down timer
		animationTimer += Time.deltaTime;
		if(animationPlaying && animationTimer > animationTime)
		{
			gameObjectDistanceObject.SetActive(false);
			animationPlaying = false;
		}
		// update distance shenanigans
		if(PlayGlobal.play != null && PlayGlobal.level != null)
		{
			currentDistance = (int)PlayGlobal.level.distance;
			if(currentDistance <= 100)
			{
				// lastDistance starts at 0, so the run start (0 % 25 == 0) shows nothing, and the
				// first popup comes at 25.
				if(currentDistance % 25 == 0 && !lastDistance.Equals(currentDistance) && !showingIndicator)
				{
					showingIndicator = true;
					lastDistance = currentDistance;
					RenderTextParticle();
				}
			}
			else
			{
				if(currentDistance % 50 == 0 && !lastDistance.Equals(currentDistance) && !showingIndicator)
				{
					showingIndicator = true;
					lastDistance = currentDistance;
					RenderTextParticle();
				}
			}
			
			// When the distance drops below the last counted value, as at the start of a new run,
			// the counter goes back to 0 so that the new run's metres are counted again.
			if(lastDistanceIncrement < currentDistance)
			{
				lastDistanceIncrement = currentDistance;
				GlobalReference.gameServices.Increment_Achievements_Distance_Run();
			}
			else if(lastDistanceIncrement > currentDistance)
			{
				lastDistanceIncrement = 0;
			}
		}
	}
	
	void OnDestroy () {}
	
	public void RenderTextParticle()
	{
		GlobalReference.audio.PlayClip("ZONE PARTICLE", "SFX");
		// Restarting the timer here gives every popup a full two seconds, even when one lands
		// while another is still showing.
		animationTimer = 0;
		animationPlaying = true;
		gameObjectDistanceObject.SetActive(true);
		Distancetext.text = ((int)(PlayGlobal.level.distance)).ToString()+"M";
		showingIndicator = false;
	}
	
}

/*
 * Reuses one splash particle system: each call moves it to the requested spot, scales it uniformly
 * by pScale and plays it.
 */
using UnityEngine;

public class WaterImpulseManager : MonoBehaviour
{
	public ParticleSystem splashFX;

	private void Awake()
	{
		PlayGlobal.waterManager = this;
	}

	public void PlaySplashFX(Vector3 pPosition, float pScale)
	{
		splashFX.transform.position = pPosition;
		splashFX.transform.localScale = Vector3.one * pScale;
		splashFX.Play();
	}
}

/*
 * Shakes the attached transform around a rest position. ShakeForSeconds records that position and
 * sets a countdown. Update then jitters X and Y by up to shakeAmount each frame until the
 * countdown ends, and finally puts the rest position back.
 */
using UnityEngine;

public class GameCamera : MonoBehaviour
{
	public float shakeAmount = 10f;

	private Vector3 origin;
	private float shakeTimer;

	private void Awake()
	{
		PlayGlobal.gameCamera = this;
	}

	private void Update()
	{
		if (shakeTimer > 0)
		{
			shakeTimer -= Time.deltaTime;
			transform.localPosition = shakeTimer > 0 ? origin + new Vector3(Random.Range(-shakeAmount, shakeAmount), Random.Range(-shakeAmount, shakeAmount), 0) : origin;
		}
	}

	public void ShakeForSeconds(float pSeconds)
	{
		// The rest position is captured only when no shake is running. This way a shake started
		// during another shake keeps the first rest position instead of a jittered one.
		if (shakeTimer <= 0)
		{
			origin = transform.localPosition;
		}

		shakeTimer = pSeconds;
	}
}

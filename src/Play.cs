/*
 * Registers this scene with PlayGlobal on awake and clears PlayGlobal on destroy.
 */
using UnityEngine;

public class Play : Scene {

	// Use this for initialization
	public override void Awake () {
		PlayGlobal.Init(this);
		base.Awake();
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		PlayGlobal.Dispose();
	}
}

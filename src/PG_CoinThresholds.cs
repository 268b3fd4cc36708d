/*
 * Serializable coin threshold: display interval in meters, a lifespan and a hidden displayed flag.
 */
using UnityEngine;
using System;

[Serializable]
public class PG_CoinThresholds
{
    public float Display_Every_X_Meters;
    public float lifeSpan;
	
	[HideInInspector]
	public bool Displayed = false;
}

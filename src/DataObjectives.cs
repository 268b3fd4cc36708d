/*
 * Serializable list of objective types, with the enum of objective kinds.
 */
using System.Collections.Generic;

[System.Serializable]
public class DataObjectives
{
	public enum Type
	{
		Coin, Run, JumpSpecific, JumpAll, Dive, StaticZone, MovingZone, Premium, Package, FishCollectedUnderwater, BomberMinion
	}

	public List<DataObjectiveType> types = new List<DataObjectiveType>();
}

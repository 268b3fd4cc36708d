/*
 * Serializable list of ability entries.
 */
using System.Collections.Generic;

[System.Serializable]
public class DataAbilities
{
	public List<DataAbility> abilities = new List<DataAbility>();
}

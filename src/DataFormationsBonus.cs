/*
 * Serializable list of bonus formation entries.
 */
using System.Collections.Generic;

[System.Serializable]
public class DataFormationsBonus
{
	public List<DataFormationBonus> dataFormationBonus = new List<DataFormationBonus>();
}

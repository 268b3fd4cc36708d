/*
 * Serializable list of character entries.
 */
using System.Collections.Generic;

[System.Serializable]
public class DataCharacters
{
	public List<DataCharacter> characters = new List<DataCharacter>();
}

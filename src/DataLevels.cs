/*
 * Serializable lists of levels and backgrounds, plus a stored map Y position.
 */
using System.Collections.Generic;

[System.Serializable]
public class DataLevels
{
	public List<DataLevel> dataLevels = new List<DataLevel>();
	public List<DataLevelBackground> backGrounds = new List<DataLevelBackground>();

	public float lastMapPositionY;
}
